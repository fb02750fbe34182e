using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// destroy if above camera view
    /// </summary>
    public class ItemAutoDestroy : MonoBehaviour {

        public float itemHeight;

        private void FixedUpdate() {
            var head = GameManager.instance.snake.Head;
            if (head == null)
                return;

            // Positive when the item is below the snake head; items ahead of the head are never
            // destroyed here.
            var deltaY = head.transform.position.y - transform.position.y;
            // add up itemHeight here to increase the error tolerance
            if (deltaY > Camera.main.orthographicSize + 1 + itemHeight) {
                // destroy if Snake can't see the item anymore
                Destroy (gameObject);
            }
        }
    }
}
