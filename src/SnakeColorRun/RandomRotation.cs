using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// Randomizes the object rotation
    /// </summary>
    public class RandomRotation : RandomRange {

        protected override void SetValue (float value) {
            // Adds to the existing rotation rather than replacing it.
            transform.Rotate(new Vector3(0, 0, value));
        }
    }

}
