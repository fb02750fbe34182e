/*
 * Sets the Rigidbody2D velocity once at start to a random speed along the object's own x axis.
 */
using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// randoms object velocity on start
    /// </summary>
    public class RandomVelocity : RandomRange {

        protected override void SetValue (float value) {
            // Example: an object turned 90 degrees about z with value 3 moves at (0, 3).
            Vector3 velocity = transform.rotation * new Vector3(value, 0, 0);

            Rigidbody2D rb = GetComponent<Rigidbody2D>();
            rb.velocity = velocity;
        }
    }

}
