using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// Should be atteched to an object that has "isTrigger" Collider2D
    /// </summary>
    public class SnakeNodeDestroyer : MonoBehaviour {

        /// <summary>
        /// Any trigger contact with a snake node removes it with an effect and plays the failed
        /// sound.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other) {
            var node = other.gameObject.GetComponent<SnakeNode>();
            if (node) {
                node.SelfRemove (true);
                GameManager.instance.soundManager.BlockFailed ();
            }
        }
    }

}
