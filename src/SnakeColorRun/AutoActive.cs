/*
 * Activates target after activeDelay seconds, counted from this component's Start.
 */
using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// Activates gameobject when started
    /// </summary>
    public class AutoActive : MonoBehaviour {
        public GameObject target;
        public float activeDelay;

        private void Start() {
            // Invoke finds Activate by its name, so the string must match the method name.
            Invoke ("Activate", activeDelay);
        }

        private void Activate() {
            target.SetActive (true);
        }
    }

}
