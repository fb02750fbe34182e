/*
 * Survival level that, on top of base generation, awards one point for each second of play.
 */
using UnityEngine;

namespace SnakeColorRun
{
    public class SurvivalGame : LevelGenerator
    {
        private float runningTime;

        void Start()
        {
            runningTime = 0;
        }

        protected override void CustomUpdate()
        {
            runningTime += Time.deltaTime;
            if (runningTime > 1)
            {
                // update score per second
                GameManager.instance.UpdateScore(1);
                // Subtracting keeps the remainder, so 1.02 becomes 0.02.
                runningTime--;
            }
        }
    }
}
