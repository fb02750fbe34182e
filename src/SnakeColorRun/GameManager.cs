/*
 * Coordinates one run of the game. NewGame spawns the level prefab configured for the current
 * GameMode, resets score and snake, and raises gameStartEvent. Update then polls the snake each
 * frame; once it dies, Update records any best score and raises gameOverEvent. The private
 * gameOver flag gates this cycle, so NewGame and Revive only act after a death, and the quit
 * dialog only appears between runs. Scores live in LeaderboardManager's PlayerScores, selected
 * through the gameMode setter. The SoundManager is rebuilt from the active theme whenever
 * ThemeManager reports a change.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SnakeColorRun
{
    public class GameManager : MonoBehaviour
    {

        private static GameManager _instance;
        /// <summary>
        /// Resolved lazily on first access by tag, so an object tagged GameController carrying this
        /// component must exist by then; later calls reuse the cached reference.
        /// </summary>
        public static GameManager instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject gameManager = GameObject.FindGameObjectWithTag("GameController"); //This will find the GameController and set the instance to it on awake
                    _instance = gameManager.GetComponent<GameManager>();
                }
                return _instance; //now if anything has a reference to game manager, they will use this instance
                                  //makes it easy to access anything in the game manager without having to hold a reference
            }
        }

        [System.Serializable]
        public sealed class GameModeGenerator
        {
            public GameMode mode;
            public GameObject levelPrefab;
        }

        /// <summary>
        /// Searched in order by NewGame; the first entry whose mode equals the current mode
        /// supplies the level prefab.
        /// </summary>
        public GameModeGenerator[] gameModeGenerators;

        /// <summary>
        /// Reads the config of the active level generator, so it is only usable while a level
        /// exists.
        /// </summary>
        public GamePlayConfig config
        {
            get
            {
                return levelGenerator.config;
            }
        }

        public float reviveOffset = 3;

        [HideInInspector]
        public bool newBestScore;

        [HeaderAttribute("Sub Managers")]
        public ThemeManager themeManager;
        public LeaderboardManager leaderboardManager;
        public AdsManager adsManager;
        public IAPManager iapManager;
        public SocialManager socialManager;

        [HideInInspector]
        public SnakeController snake;
        [HideInInspector]
        public SoundManager soundManager;

        #region Private Resources
        private LevelGenerator levelGenerator;
        private GameMode currentMode;
        /// <summary>
        /// Starts true so the first NewGame call is accepted before any run has happened.
        /// </summary>
        private bool gameOver = true;
        #endregion

        #region Events
        public UnityEvent gameStartEvent = new UnityEvent();
        public UnityEvent gameOverEvent = new UnityEvent();
        public UnityEvent gameReviveEvent = new UnityEvent();
        public UnityEvent gameReadyEvent = new UnityEvent();
        public UnityEvent gameScoreEvent = new UnityEvent();
        #endregion

        /// <summary>
        /// Setting a mode also switches the leaderboard's current ScoreScheme, so score,
        /// UpdateScore and best-score handling afterwards act on that mode's record.
        /// </summary>
        public GameMode gameMode
        {
            get
            {
                return currentMode;
            }

            set
            {
                currentMode = value;
                leaderboardManager.scores.SetCurrent(currentMode);
            }
        }

        public ScoreScheme score
        {
            get
            {
                return leaderboardManager.scores.current;
            }
        }

        public void ClearGame()
        {
            if (levelGenerator)
            {
                Destroy(levelGenerator.gameObject);
            }
        }

        public void NewGame()
        {
            if (!gameOver)
            {
                Debug.LogError("NewGame but not game over yet");
                return;
            }

            // generating level
            foreach (var setting in gameModeGenerators)
            {
                if (setting.mode == currentMode)
                {
                    var levelGO = Instantiate(setting.levelPrefab, Vector3.zero, Quaternion.identity);
                    levelGenerator = levelGO.GetComponent<LevelGenerator>();
                    break;
                }
            }

            if (levelGenerator == null)
            {
                Debug.LogError("GameManager - No generator for game mode: " + currentMode);
                return;
            }

            // reset objects for new game 
            newBestScore = false;
            gameOver = false;
            // Resets only the current mode's running value; its bestScore is left as it was.
            score.value = 0;
            snake.Reset();

            //Start the game when the user hits a button to start
            Debug.Log("GameManager - New Game");
            gameStartEvent.Invoke();
        }

        public void Revive()
        {
            if (!gameOver)
            {
                Debug.LogError("Revive but not game over yet");
                return;
            }

            // The snake is revived first so that ClearBehide measures from the moved tail,
            // removing the items that now lie below it.
            snake.Revive(reviveOffset);
            levelGenerator.ClearBehide();
            gameOver = false;
            Debug.Log("GameManager - Revive Game");
            gameReviveEvent.Invoke();
        }

        public void UpdateScore(int amount)
        {
            // Adds to the current mode's score; SurvivalGame calls this with 1 per elapsed second.
            score.value += amount;
            Debug.Log("GameManager - Score: " + score.value);
            gameScoreEvent.Invoke();
        }

        public void UpdateBestScore()
        {
            // Saves and flags newBestScore only when the ScoreScheme reports an improvement, so
            // newBestScore stays false on runs that do not beat the record.
            if (score.UpdateBestScore())
            {
                newBestScore = true;
                leaderboardManager.scores.Save();
            }
        }

        public void OnGameReady()
        {
            // Submits the stored best score for the current mode before gameReadyEvent listeners,
            // such as SocialManager's rate prompt, run.
            leaderboardManager.ReportScore();
            gameReadyEvent.Invoke();
        }

        public void OnGameSpeed(float speed)
        {
            // soundManager is created by OnThemeChanged, so this relies on a theme having been
            // selected first.
            soundManager.SetGameSpeed(speed);
        }

        public void OnThemeChanged()
        {
            // Destroying the old instance triggers its OnDisable, which unsubscribes it from the
            // game events before the new theme's sound prefab subscribes in its own Start.
            if (soundManager)
            {
                Destroy(soundManager.gameObject);
            }

            var soundGO = Instantiate(themeManager.CurrentTheme.gameSoundPrefab,
                            transform
                        );
            soundManager = soundGO.GetComponent<SoundManager>();
        }

        void Awake()
        {
            // Turns off Unity's default logger, so every Debug.Log, LogWarning and LogError in the
            // game is silent at runtime.
            Debug.logger.logEnabled = false;
            // Requires an object tagged Player with a SnakeController to be in the scene at Awake.
            snake = GameObject.FindWithTag("Player").GetComponent<SnakeController>();
        }
        
        void Update()
        {
            if (gameOver)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // The positive button labelled No only dismisses the dialog; the negative Yes
                    // button calls Application.Quit.
                    new PaperPlaneTools.Alert("Snake Rainbow", "Are you sure to quit?").SetPositiveButton("No", null)
                        .SetNegativeButton("Yes", Application.Quit)
                        .Show();
                }

                return;
            }

            // Death is detected by polling; once gameOver is set, later frames return early above,
            // so this block runs once per death.
            if (!snake.IsAlive)
            {
                Debug.Log("GameManager - Game Over");
                gameOver = true;
                UpdateBestScore();
                gameOverEvent.Invoke();
            }
        }

    }
}
