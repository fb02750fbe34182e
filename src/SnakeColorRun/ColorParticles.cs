/*
 * Particle burst that can be tinted across all its systems and destroys itself destroyDelay
 * seconds after it starts.
 */
using UnityEngine;

namespace SnakeColorRun
{
	public class ColorParticles : MonoBehaviour
	{

		public ParticleSystem[] particleSystems;
		public float destroyDelay = 1;

		public void SetColor(Color color)
		{
			foreach (var ps in particleSystems)
			{
				var main = ps.main;
				main.startColor = color;
			}
		}

		void Start()
		{
			Destroy(this.gameObject, destroyDelay);
		}
	}
}
