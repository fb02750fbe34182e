/*
 * Base for mode-specific level builders: places theme item prefabs on a lane grid ahead of the
 * snake and cycles through play states on a timer. Each frame, Update advances the state machine
 * when the current state's random duration has elapsed. It also generates another block of rows
 * each time the head has climbed generationAreaHeight units, raises item density on a fixed
 * period, and then calls CustomUpdate for subclasses. Normal and Barrier alternate until
 * countDownToBoss reaches zero, then PreTunel, Tunnel and PosTunnel lead back to Normal. Items are
 * parented to itemParent so they can be cleared all at once or only behind the snake.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace SnakeColorRun
{
    public abstract class LevelGenerator : MonoBehaviour
    {
        // game play setting
        public GamePlayConfig config;

        // game play designer settings
        public Transform itemParent;

        //- Generation config
        public float initialGeneratingOffset;

        #region Private
        // refs
        protected SnakeController snake;

        // config runtime
        protected float firstLaneCenterX;
        /// <summary>
        /// Number of rows generated per batch, and the head travel needed before the next batch.
        /// </summary>
        protected int generationAreaHeight;
        /// <summary>
        /// Per-cell spawn probability, multiplied by itemDensityMultiplier every
        /// itemDensityUpPeriod seconds.
        /// </summary>
        protected float itemDensity;

        // theme
        protected ThemeConfig theme;

        // states
        protected GameState currentState;

        // Runtime generator config
        protected GamePlayConfig.StateSetting stateConfig;
        #endregion

        #region Private
        // temporal variables
        private float lastSnakePositionCheck;
        private float lastItemDensityUpTime;
        private float lastStateChangeTime;
        private float stateRunningTime;
        /// <summary>
        /// Normal phases left before the tunnel sequence; decremented each time Normal is entered,
        /// including the first entry from Awake.
        /// </summary>
        private int countDownToBoss;
        #endregion

        public void ClearStage()
        {
            ClearAll(itemParent);
        }

        public void ClearBehide()
        {
            ClearBehide(itemParent);
        }

        void Awake()
        {
            // references
            snake = GameObject.FindWithTag("Player").GetComponent<SnakeController>();
            // Read once at creation, so a level keeps the theme that was current when its prefab
            // was instantiated.
            theme = GameManager.instance.themeManager.CurrentTheme;

            // static config
            firstLaneCenterX = -config.numRunningLanes / 2f + 0.5f;
            // One more than the camera's rounded orthographic size: a size of 5 gives 6.
            generationAreaHeight = 1 + Mathf.RoundToInt(Camera.main.orthographicSize);
            // The first batch waits until the head has risen generationAreaHeight above this
            // offset.
            lastSnakePositionCheck = initialGeneratingOffset;

            // Create background
            var background = Instantiate(theme.backgroundPrefab);
            background.transform.SetParent(transform, false); // only local position equals zero, the update does not make sense

            // runtime
            itemDensity = config.itemDensity;
            lastItemDensityUpTime = Time.time;
            countDownToBoss = config.bossTimePeriod;

            // generating
            SwitchState(GameState.Normal);
        }

        private void SwitchState(GameState state)
        {
            currentState = state;
            stateConfig = config.SwitchState(currentState);
            stateRunningTime = stateConfig.RandomRunningTime();
            lastStateChangeTime = Time.time;

            Debug.Log("LevelGenerator - Switch state: " + state + " for " + stateRunningTime);

            if (state == GameState.Normal)
            {
                // With bossTimePeriod 3, Awake leaves 2 and the next two Normal entries bring it
                // to 1 and then 0; the Normal phase that ends at 0 leads into the tunnel, so three
                // Normal phases precede each tunnel.
                countDownToBoss--;
                Debug.Log("LevelGenerator - Countdown to bosss: " + countDownToBoss);
            }
        }

        void Update()
        {
            var snakeHead = snake.Head;
            // While the head is missing nothing advances: no state change, generation, density
            // growth or CustomUpdate, so time-based scoring in subclasses pauses too.
            if (snakeHead == null)
            {
                return;
            }

            // Changing state
            if (Time.time - lastStateChangeTime >= stateRunningTime)
            {
                GameState? state = null;
                switch (currentState)
                {
                    case GameState.Normal:
                        if (countDownToBoss <= 0)
                        {
                            // we have boss, forget this run
                            state = GameState.PreTunel;
                        }
                        else
                        {
                            state = GameState.Barrier;
                        }
                        break;

                    case GameState.Barrier:
                        state = GameState.Normal;
                        break;

                    case GameState.PreTunel:
                        state = GameState.Tunnel;
                        break;

                    case GameState.Tunnel:
                        state = GameState.PosTunnel;
                        break;

                    case GameState.PosTunnel:
                        state = GameState.Normal;
                        // Reset before SwitchState enters Normal, which decrements it once more,
                        // keeping the same cycle length after every tunnel.
                        countDownToBoss = config.bossTimePeriod;
                        break;
                }

                if (state != null)
                {
                    SwitchState(state.Value);
                }
            }

            var currentSnakePosition = snakeHead.transform.position.y;

            // check if need to generate new items
            if (currentSnakePosition - lastSnakePositionCheck >= generationAreaHeight)
            {
                GenerateItems();
                // Measured from the current position rather than the previous checkpoint, so
                // overshoot within a frame is not carried forward.
                lastSnakePositionCheck = currentSnakePosition;
            }

            // check for item density up
            if (Time.time - lastItemDensityUpTime >= config.itemDensityUpPeriod)
            {
                itemDensity *= config.itemDensityMultiplier;
                lastItemDensityUpTime = Time.time;
                Debug.LogWarning("LevelGenerator - Level Up");
            }

            CustomUpdate();

        }

        protected virtual void CustomUpdate()
        { 
            // Empty
        }

        protected virtual void GenerateItems()
        {
            Debug.Log("LevelGenerator GenerateItems for state " + currentState.ToString());

            // Special items for state
            float generatingStartDistance = generationAreaHeight;
            // The state's special prefab is placed first, at the start of the area, and pushes the
            // regular rows further out by its height.
            var stateSetting = theme.GetStateSetting(GameManager.instance.gameMode, currentState);
            if (stateSetting != null && stateSetting.prefab != null)
            {
                CreateItem(stateSetting.prefab, 0, generatingStartDistance, 0);
                generatingStartDistance += stateSetting.prefabHeight;
            }

            // With a height of 6 and no special prefab, rows sit 6 through 11 cells ahead of the
            // rounded head; a 3-cell special prefab moves them to 9 through 11.
            for (var y = generatingStartDistance; y < 2 * (generationAreaHeight); y++)
            {
                var creatingLaneLine = new bool[config.numRunningLanes];
                for (var lane = 0; lane < config.numRunningLanes; lane++)
                {
                    if (!MyUtils.RandomBool(itemDensity))
                    {
                        continue;
                    }

                    var itemType = config.RandomItem();
                    if (itemType == ItemType.None)
                    {
                        continue;
                    }

                    // if it is explosion, only create only lane at a time
                    if (itemType == ItemType.Line)
                    {
                        // Only created Line items mark a lane, so a skipped Line frees the next
                        // lane: if lanes 0, 1 and 2 all roll Line, items appear in lanes 0 and 2.
                        if (lane == 0 || !creatingLaneLine[lane - 1])
                        {
                            creatingLaneLine[lane] = true;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    CreateItem(itemType, lane, y);
                }
            }
        }

        protected GameObject CreateItem(GameObject prefab, int lane, float distance, float xOffset = 0)
        {
            return Instantiate(prefab,
                             BlockCenter(lane, distance, xOffset),
                             Quaternion.identity,
                             itemParent);
        }

        protected GameObject CreateItem(ItemType itemType, int lane, float distance, float xOffset = 0)
        {
            return CreateItem(theme.ItemPrefab(itemType), lane, distance, xOffset);
        }

        protected void ClearAll(Transform parent)
        {
            // Unity defers Destroy to the end of the frame, so childCount and the child indices
            // stay stable during this loop.
            for (var i = 0; i < parent.childCount; i++)
            {
                Destroy(parent.GetChild(i).gameObject);
            }
        }

        protected void ClearBehide(Transform parent)
        {
            var tailY = snake.Tail.transform.position.y;
            for (var i = 0; i < parent.childCount; i++)
            {
                var go = parent.GetChild(i).gameObject;
                // Compares world y against the tail, so every item lower than the tail is removed.
                if (go.transform.position.y < tailY)
                {
                    Destroy(go);
                }
            }
        }

        // Algorithm functions
        protected Vector2 BlockCenter(int lane, float cellToSnakeHead, float xOffset = 0)
        {
            float x = firstLaneCenterX + lane + xOffset; // x left most of screen not snake
            // Positions are relative to the head at call time, not to the checkpoint that
            // triggered generation.
            float y = Mathf.Round(snake.Head.transform.position.y) + cellToSnakeHead; // Round to prevent shadow snake
            return new Vector2(x, y);
        }
    }
}
