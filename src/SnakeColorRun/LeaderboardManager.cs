/*
 * Keeps per-mode player scores in PlayerScores and mirrors best scores with Google Play Games
 * leaderboards. Awake activates the Play Games platform, starts sign-in, and loads local scores
 * with Breaker as the current mode. A successful sign-in pulls the player's entry for every mode
 * that has a configured board and keeps the higher of the local and remote best. ReportScore
 * pushes the current mode's best score, and listeners added through AddListener are told about
 * each remote score that is merged.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace SnakeColorRun
{
    public class LeaderboardManager : MonoBehaviour
    {
        /// <summary>
        /// Maps a game mode to a board id and to a scale factor applied between in-game scores and
        /// submitted values.
        /// </summary>
        [System.Serializable]
        public sealed class LeaderboardSetting
        {
            public GameMode gameMode;
            public string iOSLeaderboardId;
            public string androidLeaderboardId;
            public float iOSScoreSubmissionScale;
            public float androidScoreSubmissionScale;

            public string ID
            {
                get
                {
                    // For ios, please change to iOSLeaderboardId
                    return androidLeaderboardId;
                }
            }

            /// <summary>
            /// Multiplies, then truncates toward zero: a score of 7 with scale 10 submits 70, and
            /// with scale 0.5 submits 3.
            /// </summary>
            public long GetSubmitScore(int score)
            {
                // For ios, please change to iOSLeaderboardId
                return (long)(score * androidScoreSubmissionScale);
            }

            /// <summary>
            /// Inverse of GetSubmitScore using float division, so 70 with scale 10 gives 7; after
            /// truncation a value may read back lower, since 3 / 0.5 gives 6 rather than 7.
            /// </summary>
            public int GetScore(long submittedScore)
            {
                // For ios, please change to iOSLeaderboardId
                return (int)(submittedScore / androidScoreSubmissionScale);
            }
        }

        public LeaderboardSetting[] leaderboards;

        [HeaderAttribute("Runtime attributes - For tracing - Should not change")]
        public PlayerScores scores;

        private UnityEvent leaderboardEvent = new UnityEvent();

        void Awake()
        {
            Debug.Log("Initializing PlayGamesPlatform");
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

            // Sign In
            Social.localUser.Authenticate(OnAuthenticated);

            // Loading scores
            scores = new PlayerScores();
            scores.Load();
            // Only a starting choice; GameManager's gameMode setter changes it later.
            scores.SetCurrent(GameMode.Breaker);
        }

        void OnAuthenticated(bool success, string error)
        {
            if (!success)
            {
                Debug.Log("SocialManager - Authenticate: " + error);
            }

            if (success)
            {
                LoadBestScores();
            }
        }

        private void LoadBestScores()
        {
            foreach (var score in scores.scores)
            {
                // Find leaderBoardId
                var setting = GetLeaderboard(score.mode);
                if (setting != null)
                    LoadScore(setting, score);
            }
        }

        private void LoadScore(LeaderboardSetting setting, ScoreScheme score)
        {
            // Requests one row centred on the player from the public all-time board, which is the
            // player's own entry and rank.
            PlayGamesPlatform.Instance.LoadScores(
                setting.ID,
                LeaderboardStart.PlayerCentered,
                1,
                LeaderboardCollection.Public,
                LeaderboardTimeSpan.AllTime, data =>
                {
                    // No score of the player's on the board, or a failed load
                    if (data.PlayerScore == null)
                        return;

                    // Taking the maximum keeps a local best that is higher than the board's and
                    // adopts a higher remote best, after converting it back through the scale.
                    score.bestScore = Math.Max(score.bestScore, setting.GetScore(data.PlayerScore.value));
                    score.currentRank = data.PlayerScore.rank;
                    // Persisted and announced per board, so listeners may fire once for each mode
                    // loaded.
                    scores.Save();
                    leaderboardEvent.Invoke();

                    Debug.Log(string.Format("Leaderboard {0} Score {1} Rank {2}",
                        setting.ID,
                        score.bestScore,
                        score.currentRank
                     ));
                });
        }

        public void ReportScore()
        {
            // users want to be public to their level
            // so dont need to sign in just to report
            if (!Social.localUser.authenticated)
            {
                Debug.Log("LeaderboardManager - Report Score: User not authenticated");
                return;
            }

            var leaderboard = GetLeaderboard(scores.current.mode);
            if (leaderboard == null || string.IsNullOrEmpty(leaderboard.ID))
            {
                // warning
                Debug.LogWarning("LeaderboardManager - Report Score no leaderboard setting");
                return;
            }

            Debug.Log("LeaderboardManager - Report Score for leaderboard: " + leaderboard.ID);
            // Report score
            var score = leaderboard.GetSubmitScore(scores.current.bestScore);
            Social.ReportScore(score, leaderboard.ID, success =>
            {
                Debug.Log("SocialManager - Report Score: " + success);
            });
        }

        public void ShowLeaderboard(GameMode gameMode)
        {
            var leaderboardSetting = GetLeaderboard(gameMode);
            if (leaderboardSetting != null)
                PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardSetting.ID);
        }

        public void AddListener(UnityAction listener)
        {
            leaderboardEvent.AddListener(listener);
        }

        public void RemoveListener(UnityAction listener)
        {
            leaderboardEvent.RemoveListener(listener);
        }

        /// <summary>
        /// Linear search returning the first setting for the mode, or null when none is configured.
        /// </summary>
        private LeaderboardSetting GetLeaderboard(GameMode gameMode)
        {
            foreach (var setting in leaderboards)
            {
                if (setting.gameMode == gameMode)
                {
                    return setting;
                }
            }

            return null;
        }


    }
}
