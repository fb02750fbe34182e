using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    //  Don't use "RequiredComponent" here since it will affect "addComponent" method,
    //  which is used frequently in the effects.
    /// </summary>
    public class ActiveOnTrigger : MonoBehaviour {
        public GameObject target;

        private void OnTriggerEnter2D(Collider2D other) {
            target.SetActive (true);
        }
    }

}
