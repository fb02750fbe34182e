using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    //  Sets random angular velocity on start
    /// </summary>
    public class RandomAngularVelocity : RandomRange {

        /// <summary>
        /// Degrees per second, chosen once at start.
        /// </summary>
        protected override void SetValue (float value) {
            Rigidbody2D rb = GetComponent<Rigidbody2D>();
            rb.angularVelocity = value;
        }
    }

}
