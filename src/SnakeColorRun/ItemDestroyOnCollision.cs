using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// Explode after specified delay on impact
    /// </summary>
    public class ItemDestroyOnCollision : MonoBehaviour {
        public float destroyDelay;

        /// <summary>
        /// Each collision schedules another destroy; the first one to run removes the object.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D coll) {
            Destroy(gameObject, destroyDelay);
        }

    }

}
