/*
 * Drives the snake. Its nodes are ordered children of a scene object named SnakeNodesHolder; the
 * first child is moved each physics step and SnakeNode links pull the rest along. Reset rebuilds
 * the starting body from GamePlayConfig and the current theme's node prefab, while Revive cuts the
 * body down to one Rainbow node near the camera and slows down. Game start and revive events
 * attach the touch handler that sets sideways velocity, and game over detaches it. Update raises
 * forward speed every speedUpPeriod seconds and reports it to GameManager.OnGameSpeed; FixedUpdate
 * keeps the camera at the head's y.
 */
using UnityEngine;
using UnityEngine.Events;
using TouchScript.Gestures.TransformGestures;

namespace SnakeColorRun {

    /// <summary>
    /// support modifing SnakeNode
    ///     - Add
    ///     - Remove
    /// </summary>
    public class SnakeController : MonoBehaviour {

        /// <summary>
        /// Layer set on every node made by CreateNode.
        /// </summary>
        public const int SnakeLayer = 8;
        /// <summary>
        /// Looked up with GameObject.Find in Awake, so an active object with this name must exist
        /// in the scene.
        /// </summary>
        public const string SnakeNodesHolder = "SnakeNodesHolder";

        [Header("Settings")]
        public float forwardSpeed = 0.05f;
        /// <summary>
        /// Turns gesture delta x into sideways velocity, which is then clamped to plus or minus
        /// maxTurnSpeed.
        /// </summary>
        public float turnScale = 1f;
        public float maxTurnSpeed = 1f;
        /// <summary>
        /// Factor applied to forward speed on Revive.
        /// </summary>
        public float speedReviveScale = 0.8f;

        private GameObject bodyNodePrefab;
        private Transform bodyHolder;
        private ScreenTransformGesture controlGesture;

        /// <summary>
        /// x is sideways speed from gestures, y is forward speed; the head's position changes by
        /// both every physics step.
        /// </summary>
        private Vector3 velocity;
        private Transform cameraTransform;

        private GamePlayConfig config;
        private ThemeConfig theme;
        private float lastSpeedUpTime;

        // the whole Snake is dead if IsAlive == false
        public bool IsAlive { get { return bodyHolder.childCount > 0; } }

        // head is the first child of Snake holder game object
        public SnakeNode Head {
            get {
                if (bodyHolder.childCount == 0)
                    return null;
                // Child order is chain order because CreateNode adds each new node as the holder's
                // last child.
                return bodyHolder.GetChild (0).GetComponent<SnakeNode> ();
            }
        }
        // tail is the last child of Snake holder game object
        public SnakeNode Tail {
            get {
                if (bodyHolder.childCount == 0)
                    return null;
                var last = bodyHolder.childCount - 1;
                return bodyHolder.GetChild (last).GetComponent<SnakeNode> ();
            }
        }

        /// <summary>
        /// Needs GameManager's config and theme to be ready, since the prefab and the starting
        /// length come from them.
        /// </summary>
        public void Reset() {
            var gm = GameManager.instance;
            config = gm.config;
            theme = gm.themeManager.CurrentTheme;
            bodyNodePrefab = theme.snakeNodePrefab;

            velocity = new Vector3 (0, forwardSpeed);
            lastSpeedUpTime = Time.time;

            // Reports the starting speed so listeners drop any sped-up value left from the last
            // run.
            gm.OnGameSpeed (velocity.y);


            // clear Snake body
            ClearNodes ();

            // create initial body of Snake
            SnakeNode bodyNode = null;
            // Builds the chain in order: the first node has no parent and spawns at the origin,
            // and each later one spawns on the previous node and follows it.
            for (int i = 0; i < config.initialSnakeLength; i++) {
                bodyNode = CreateNode (config.RandomSnakeColor(), bodyNode);
            }
        }

        public void Revive(float yOffset) {

            // stop going left or right
            velocity.x = 0;

            // slow down the speed
            velocity.y *= speedReviveScale;
            // Example: y 0.1 at scale 0.8 becomes 0.08; y 0.055 becomes 0.044 and is then raised
            // to a forwardSpeed of 0.05.
            if (velocity.y < forwardSpeed)
                velocity.y = forwardSpeed;

            // clear Snake body
            ClearNodes ();

            // create one node hat at revive position
            var bodyNode = CreateNode ("Rainbow", null);
            // Uses the camera's x and y plus yOffset; FixedUpdate kept the camera's y on the head.
            Vector2 bodyNodePos = cameraTransform.position;
            bodyNodePos.y += yOffset;
            bodyNode.transform.position = bodyNodePos;
        }

        /// <summary>
        /// Appends a node of the given color after the current Tail, or makes it the head when the
        /// body is empty.
        /// </summary>
        public void CreateNode(string colorTag) {
            CreateNode (colorTag, Tail);
        }

        private void Awake() {
            // The gesture must sit on this same GameObject; cached here so Start, Reset and Revive
            // can use it.
            controlGesture = GetComponent<ScreenTransformGesture> ();
            cameraTransform = Camera.main.transform;
            bodyHolder = GameObject.Find (SnakeNodesHolder).transform;
        }

        private void Start() {
            var gm = GameManager.instance;
            // Start and revive both attach the gesture handler, because game over removed it.
            gm.gameStartEvent.AddListener (OnGameStart);
            gm.gameReviveEvent.AddListener (OnGameStart);
            gm.gameOverEvent.AddListener (OnGameOver);
        }

        private void OnGameStart() {
            // enable controlGesture
            controlGesture.Transformed += OnControlGesture;
        }

        private void OnGameOver() {
            // disable controlGesture
            controlGesture.Transformed -= OnControlGesture;
        }

        /// <summary>
        /// Only horizontal drag counts; the new x replaces the old one and stays until the next
        /// gesture or Revive.
        /// </summary>
        private void OnControlGesture(object sender, System.EventArgs eventArgs) {
            float inputX = controlGesture.DeltaPosition.x;
            // Example: turnScale 1, delta x 1.7 and maxTurnSpeed 1 give 1; a delta of -0.4 gives
            // -0.4.
            velocity.x = turnScale * inputX;

            // clamp to maxTurnSpeed
            if (velocity.x > maxTurnSpeed) {
                velocity.x = maxTurnSpeed;
            } else if (velocity.x < -maxTurnSpeed) {
                velocity.x = -maxTurnSpeed;
            }
        }

        private void FixedUpdate() {
            var head = Head;
            if (head == null)
                return;
            
            // Only the head moves here; each other node follows its prevNode in
            // SnakeNode.FixedUpdate.
            head.Move (velocity);

            // camera follow
            cameraTransform.position = new Vector3 (
                cameraTransform.position.x,
                head.transform.position.y,
                cameraTransform.position.z
            );
        }

        /// <summary>
        /// Returns when no nodes are left, so speed stops rising once the snake is gone.
        /// </summary>
        private void Update() {
            if (!IsAlive)
                return;
            
            // increase speed overtime
            if (Time.time - lastSpeedUpTime >= config.speedUpPeriod) {
                // Compounds: with speedMultiplier 1.1, 0.05 becomes 0.055, then 0.0605 one period
                // later.
                velocity.y *= config.speedMultiplier;
                lastSpeedUpTime = Time.time;

                Debug.LogWarning ("SnakeController - Speed Up");

                GameManager.instance.OnGameSpeed (velocity.y);
            }

        }

        private SnakeNode CreateNode(string colorTag, SnakeNode parent) {
            // A new node starts on top of its parent and the follow step pulls it into place; with
            // no parent it starts at the origin.
            var initPos = (parent != null) ? parent.transform.position : Vector3.zero;
            var inst = Instantiate (bodyNodePrefab, initPos, Quaternion.identity, bodyHolder);
            inst.layer = SnakeLayer;

            var newNode = inst.GetComponent<SnakeNode> ();
            newNode.colorSprite.SetColor (colorTag);
            // Links the node behind parent; with a null parent it has no leader and is the head.
            newNode.AddToTail (parent);

            return newNode;
        }

        private void ClearNodes() {
            for (int i = 0; i < bodyHolder.childCount; i++) {
                // Every child is destroyed, so neighbour links are not undone one by one.
                Destroy(bodyHolder.GetChild(i).gameObject);
            }
        }



    }

}
