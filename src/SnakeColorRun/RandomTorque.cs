/*
 * Applies one random torque from RandomRange to the attached Rigidbody2D at start.
 */
using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// randoms torque (rotate rigidbody)
    /// </summary>
    public class RandomTorque : RandomRange {

        protected override void SetValue (float value) {
            Rigidbody2D rb = GetComponent<Rigidbody2D>();
            rb.AddTorque(value);
        }
    }

}
