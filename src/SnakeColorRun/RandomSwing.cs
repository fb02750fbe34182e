using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    //  Adds random force to a random swing
    /// </summary>
    public class RandomSwing : MonoBehaviour {
        public float minForce;
        public float maxForce;

        private void Start() {
            Rigidbody2D rb = GetComponent<Rigidbody2D>();
            // A single sideways impulse at start.
            rb.AddForce(new Vector2(Random.Range(minForce, maxForce), 0), ForceMode2D.Impulse);
        }
    }

}
