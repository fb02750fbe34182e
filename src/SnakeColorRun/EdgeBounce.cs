/*
 * Keeps a 2D rigidbody inside x from -2.5 to 2.5: each physics step, a body found outside is put
 * back on the nearest edge and its x velocity is negated.
 */
using UnityEngine;

namespace SnakeColorRun {

    public class EdgeBounce : MonoBehaviour {

        private Rigidbody2D rb2D;
        private float halfWidth;

        private void Start() {
            rb2D = GetComponent<Rigidbody2D>();
            halfWidth = 2.5f;
        }

        private void FixedUpdate() {
            var position = rb2D.position;
            // Example: x 3.1 with x velocity 4 becomes x 2.5 with x velocity -4.
            if ((position.x < -halfWidth) || (position.x > halfWidth)) {
                // block out range
                position.x = Mathf.Sign(position.x) * halfWidth;
                rb2D.MovePosition (position);

                // bounce
                var velocity = rb2D.velocity;
                velocity.x = -velocity.x;
                rb2D.velocity = velocity;
            }
        }

    }
}
