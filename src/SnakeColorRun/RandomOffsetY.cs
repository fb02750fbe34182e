using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// moves an object by random Y value
    /// </summary>
    public class RandomOffsetY : RandomRange {

        protected override void SetValue (float value) {
            // Shifts vertically from the placed position once at start.
            Vector3 tPos = transform.position;
            transform.position = new Vector3(tPos.x, tPos.y + value, tPos.z);
        }
    }

}
