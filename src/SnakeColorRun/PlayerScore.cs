/*
 * Keeps one ScoreScheme per game mode, saved as encrypted JSON under a hashed PlayerPrefs key, and
 * tracks which scheme the current run uses. SetCurrent picks that scheme, creating it if needed,
 * and current then returns it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SnakeColorRun
{
    [System.Serializable]
    public class PlayerScores
    {
        public List<ScoreScheme> scores = new List<ScoreScheme>();
        /// <summary>
        /// Private and not serialized, so it starts at 0 on each new instance; with an empty list,
        /// current cannot return anything until SetCurrent has added an entry.
        /// </summary>
        private int currentIndex = 0;

        public ScoreScheme current
        { get { return scores[currentIndex]; } }

        public ScoreScheme this[GameMode mode]
        {
            get
            {
                foreach (ScoreScheme score in scores)
                    if (score.mode == mode) return score;
                // Reading a mode that has no entry adds a fresh one, which the next Save writes
                // out.
                ScoreScheme newScore = new ScoreScheme();
                newScore.mode = mode;
                scores.Add(newScore);
                return newScore;
            }
        }

        public void Load()
        {
            string jsonData = UEncryptPrefs.GetString("PlayerScores", string.Empty);
            JsonUtility.FromJsonOverwrite(jsonData, this);
        }

        public void Save()
        {
            string jsonData = JsonUtility.ToJson(this);
            UEncryptPrefs.SetString("PlayerScores", jsonData);
            PlayerPrefs.Save();
        }

        public void SetCurrent(GameMode gameMode)
        {
            ScoreScheme newScore = this[gameMode];
            for (int i = 0; i < scores.Count; i++)
            {
                // The loop does not break, so with duplicate modes the last one is chosen.
                if (scores[i].mode == newScore.mode)
                {
                    currentIndex = i;
                }
            }
        }
    }

    [System.Serializable]
    public class ScoreScheme
    {
        public GameMode mode;
        public int bestScore;
        public int currentRank;

        /// <summary>
        /// Running score of the current game, kept out of the saved JSON.
        /// </summary>
        [System.NonSerialized]
        public int value;

        public bool UpdateBestScore()
        {
            // Only a strictly higher value replaces the best; a tie returns false.
            if (value > bestScore)
            {
                bestScore = value;
                return true;
            }
            return false;
        }
    }
}
