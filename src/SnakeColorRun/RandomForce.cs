/*
 * Pushes the Rigidbody2D once at start with a force whose size comes from RandomRange and whose
 * angle is random between minAngle and maxAngle degrees.
 */
using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// Adds force to object
    /// </summary>
    public class RandomForce : RandomRange {
        public float minAngle;
        public float maxAngle;
        public ForceMode2D forceMode;

        protected override void SetValue (float value) {
            float angle = Random.Range(minAngle, maxAngle);
            // Rotates (value, 0) about z: value 10 at angle 90 gives (0, 10).
            Vector3 force = Quaternion.AngleAxis(angle, Vector3.forward) * new Vector3(value, 0, 0);

            Rigidbody2D rb = GetComponent<Rigidbody2D>();
            rb.AddForce(force, forceMode);
        }
    }

}
