using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    //  Activate or destroy gameobject with a random chance, used for spawner effect
    /// </summary>
    public class RandomActive : RandomRange {

        /// <summary>
        /// Destroys the object when value is under 0.5; with the range 0 to 1 that is half the
        /// time.
        /// </summary>
        protected override void SetValue (float value) {
            // random destroy
            if (value < 0.5f) {
                Destroy (gameObject);
            }
        }
    }

}
