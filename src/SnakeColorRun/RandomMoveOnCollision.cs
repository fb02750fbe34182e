using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// moves an object to random position upon collision
    /// </summary>
    public class RandomMoveOnCollision : MonoBehaviour {
        public float minX;
        public float maxX;
        public float minY;
        public float maxY;

        private void OnCollisionEnter2D(Collision2D coll) {
            // Acts on the other body, not this one.
            coll.rigidbody.MovePosition(new Vector2(
                Random.Range(minX, maxX),
                Random.Range(minY, maxY)));
        }
    }

}
