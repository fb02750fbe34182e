using UnityEngine;

namespace SnakeColorRun {

	/// <summary>
	/// Explode after specified delay on impact
	/// </summary>
	public class ItemDestroyOnTrigger : MonoBehaviour {

		public float destroyDelay;
		
		/// <summary>
		/// Any trigger contact schedules removal after destroyDelay.
		/// </summary>
		private void OnTriggerEnter2D(Collider2D other) {
			Destroy(gameObject, destroyDelay);
		}
		
	}

}
