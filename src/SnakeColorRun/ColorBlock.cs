/*
 * Colored obstacle the snake runs into. On start it takes a random block color. On a trigger hit
 * it rewards a matching or rainbow collider by growing the snake, scoring and bursting into
 * particles, or else plays a failure sound. Either way, a SnakeNode on the colliding object then
 * removes itself.
 */
using UnityEngine;

namespace SnakeColorRun
{
	public class ColorBlock : MonoBehaviour
	{

		public ColorSprite colorSprite;
		public GameObject avatar;
		public GameObject destroyEffect;
		public GameObject destroyEffectRainbow;

		void Start()
		{
			var game = GameManager.instance;
			string tag = game.config.RandomBlockColor();
			colorSprite.SetColor(tag);
			if (!avatar) avatar = this.gameObject;
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			var game = GameManager.instance;
			bool success = false;
			// The match compares this object's tag, which ColorSprite.SetColor writes when the
			// sprite sits on the same object; Unbreakable blocks never match.
			if (this.tag != "Unbreakable" && (other.tag == "Rainbow" || other.tag == this.tag))
			{
				game.snake.CreateNode(this.tag);
				game.UpdateScore(game.config.blockBreakScore);
				game.soundManager.BlockSuccess();
				DestroyWithEffect(other.tag == "Rainbow");
				success = true;
			}
			else
			{
				game.soundManager.BlockFailed();
			}
			// destroy snake node
			SnakeNode snakeNode = other.gameObject.GetComponent<SnakeNode>();
			if (snakeNode)
			{
				// Passes true when the hit did not match.
				snakeNode.SelfRemove(!success);
			}
		}

		private void DestroyWithEffect(bool rainbow)
		{
			// Only the plain effect is tinted, so its prefab must carry a ColorParticles
			// component.
			var particles = Instantiate(rainbow ? destroyEffectRainbow : destroyEffect, transform.position, Quaternion.identity);
			if (!rainbow)
			{
				var particleCtrl = particles.GetComponent<ColorParticles>();
				particleCtrl.SetColor(colorSprite.color);
			}
			Destroy(avatar);
		}

	}
}
