using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// moves an object by random X value
    /// </summary>
    public class RandomOffsetX : RandomRange {

        protected override void SetValue (float value) {
            // Shifts horizontally from the placed position once at start.
            Vector3 tPos = transform.position;
            transform.position = new Vector3(tPos.x + value, tPos.y, tPos.z);
        }
    }

}
