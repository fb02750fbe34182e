/*
 * Spawns a random number of prefab copies at this object's position and rotation, either all at
 * once or spread over time.
 */
using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// instantiates a random number of prefabs
    /// </summary>
    public class RandomInstances : RandomRange {
        public GameObject prefab;
        public float delayBetweenInstance;

        protected override void SetValue (float value) {
            if (delayBetweenInstance > 0f) {
                // value is a float, so the count rounds up: 2.3 gives 3 copies, and with a delay
                // of 0.5 they appear at 0.5, 1.0 and 1.5 seconds.
                for (int idx = 0; idx < value; idx++) {
                    Invoke ("CreateInstance", delayBetweenInstance * (idx + 1));
                }
            } else {
                for (int idx = 0; idx < value; idx++) {
                    CreateInstance ();
                }
            }
        }

        private void CreateInstance() {
            Instantiate (prefab, transform.position, transform.rotation);
        }
    }

}
