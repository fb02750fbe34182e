/*
 * One link of the snake's body, joined to its neighbours through prevNode and nextNode. A node
 * with a prevNode follows it each physics step, one diameter behind. The node without one moves
 * only through Move, which clamps x to the lane area. Start derives diameter and that sideways
 * limit; SelfRemove unlinks the node, can spawn a colored effect, and destroys it.
 */
using UnityEngine;

namespace SnakeColorRun {

    public class SnakeNode : MonoBehaviour {

        public LayerMask blockingLayer;
        public ColorSprite colorSprite;
        public GameObject destroyEffect;

        [Header("Runtime properties (Should not changed)")]
        public float speed;
        public float diameter;

        private SnakeNode prevNode;			// SnakeNode that this node follow
        private SnakeNode nextNode;			// SnakeNode that follow this node

        private SpriteRenderer spriteRenderer;
        private CircleCollider2D circleCollider;
        private Rigidbody2D rb2D;

        private float halfWidth;

        /// <summary>
        /// Called right after instantiation; a null tail leaves the node without a leader, so
        /// FixedUpdate never moves it.
        /// </summary>
        public void AddToTail(SnakeNode tail) {
            prevNode = tail;
            if (tail != null)
                tail.nextNode = this;
        }

        // update speed to the same speed as a Snake
        public void SetSpeed() {
            speed = GameManager.instance.snake.forwardSpeed;
        }

        /// <summary>
        /// remove this node self from the chain
        ///     not affect the head and tail
        /// </summary>
        public void SelfRemove(bool withEffect) {
            // unplug this node from chain
            if (nextNode)
                nextNode.prevNode = prevNode;
            
            // Removing the first node leaves its follower with a null prevNode, so that follower
            // stops following.
            if (prevNode)
                prevNode.nextNode = nextNode;
            
            // Destroy with effect
            if (withEffect) {
                // destroyEffect must carry a ColorParticles component, which takes this node's
                // color.
                var inst = Instantiate (destroyEffect, transform.position, Quaternion.identity);
                var particles = inst.GetComponent<ColorParticles> ();
                particles.SetColor (colorSprite.color);
            }

            // destroy node
            Destroy (gameObject);
        }

        public void Move(Vector2 direction) {
            Vector2 newPos = transform.position;
            newPos += direction;
            newPos.x = Mathf.Clamp (newPos.x, -halfWidth, halfWidth);
            rb2D.MovePosition (newPos);
        }

        private void Awake() {
            circleCollider = GetComponent<CircleCollider2D> ();
            rb2D = GetComponent <Rigidbody2D> ();
        }

        private void Start() {
            // update self config info
            // note circleCollider.bounds.size != circleCollider.radius * 2 * transform.localScale
            diameter = circleCollider.radius * 2 * transform.localScale.x;
            // Example: 5 lanes, radius 0.25, scale 1 gives diameter 0.5 and halfWidth 2.5 - 0.25 =
            // 2.25, so the node's edge stays inside the lanes.
            halfWidth = .5f * GameManager.instance.config.numRunningLanes - diameter / 2;

            SetSpeed ();
        }

        private void FixedUpdate() {
            if (prevNode == null)
                return;
            
            Vector3 curPos = transform.position;
            Vector3 prevPos = prevNode.transform.position;

            // Gap beyond touching. Example: centres 0.8 apart with diameter 0.5 gives 0.3, so the
            // node moves 0.3 toward prevNode and ends one diameter behind; nodes already that
            // close stay put.
            var distance = Vector2.Distance (transform.position, prevPos) - diameter;
            if (distance > 0) {
                Ray ray = new Ray (curPos, prevPos - curPos);
                var newPos = ray.GetPoint (distance);
                rb2D.MovePosition (newPos);
            }
        }

    }

}
