using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// Custom background.
    /// Change Y offset
    /// </summary>
    public class BackgroundController : MonoBehaviour {
        public float scrollSpeed;

        /// <summary>
        /// Hook for speed-dependent backgrounds; the base does nothing.
        /// </summary>
        public virtual void SetSnakeSpeed (float speed) {
            
        }

    }

    /// <summary>
    /// Moves the background in Y axis
    /// </summary>
    public class BackgroundScroller : BackgroundController {
        public float tileSizeZ;

        private Vector3 startPosition;

        private void Start() {
            startPosition = transform.position;
        }

        private void Update() {
            // Wraps within one tile so the jump back is invisible when tiles repeat every
            // tileSizeZ units.
            float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileSizeZ);
            transform.position = startPosition + Vector3.up * newPosition;
        }


    }

}
