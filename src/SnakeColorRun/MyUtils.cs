/*
 * Static helpers for a probability coin flip and for turning a second count into a clock-style
 * string.
 */
using UnityEngine;

namespace SnakeColorRun
{
    public class MyUtils
    {
        public static bool RandomBool(float prob)
        {
            // True with chance prob: a prob of 0 is never true, and a prob above 1 is always true.
            return Random.Range(0f, 1f) < prob;
        }

        public static string SecondsToHHMMSS(int seconds)
        {
            // 3725 gives 1 hour, 2 minutes and 5 seconds, printed as 1:02:05; under an hour the
            // hours are dropped, so 125 prints 2:05.
            int hours = seconds / 3600;
            int mins = (seconds - (3600 * hours)) / 60;
            int secs = seconds - (3600 * hours) - (60 * mins);
            if (hours > 0)
                return string.Format("{0:D}:{1:D2}:{2:D2}", hours, mins, secs);
            return string.Format("{0:D}:{1:D2}", mins, secs);
        }
    }

}
