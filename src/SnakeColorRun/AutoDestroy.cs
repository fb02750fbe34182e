using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// Automatically destroys the gameobject
    /// </summary>
    public class AutoDestroy : MonoBehaviour {
        /// <summary>
        /// Seconds until this object is removed, counted from Start.
        /// </summary>
        public float destroyDelay;

        private void Start() {
            Destroy (gameObject, destroyDelay);
        }
    }

}
