/*
 * Sets a uniform local scale at start, with the same random value on all three axes.
 */
using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// randoms object's scale
    /// </summary>
    public class RandomScale : RandomRange {

        protected override void SetValue (float value) {
            transform.localScale = new Vector3(value, value, value);
        }
    }

}
