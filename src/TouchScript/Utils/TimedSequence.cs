/*
 * Records elements with timestamps in two parallel lists and returns those added after a given
 * time, oldest first. The searches walk back from the newest entry and stop at the first timestamp
 * at or before the cutoff. Entries must therefore be added in non-decreasing time order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Utils
{
    internal sealed class TimedSequence<T>
    {
        private List<T> points = new List<T>();
        private List<float> timestamps = new List<float>();

        public TimedSequence()
        {
        }

        public void Add(T element)
        {
            // Stamps with unscaled time, which Time.timeScale does not affect.
            Add(element, Time.unscaledTime);
        }

        public void Add(T element, float time)
        {
            points.Add(element);
            timestamps.Add(time);
        }

        public void Clear()
        {
            points.Clear();
            timestamps.Clear();
        }

        public IList<T> FindElementsLaterThan(float time)
        {
            var result = new List<T>();
            for (int i = points.Count - 1; i >= 0; i--)
            {
                // Timestamps 1, 2, 3, 4 with time 2 collect 4 and 3, stop at 2, and return 3, 4
                // after the reverse.
                if (timestamps[i] > time) { result.Add(points[i]); }
                else break;
            }
            result.Reverse();

            return result;
        }

        public IList<T> FindElementsLaterThan(float time, out float lastTime)
        {
            var result = new List<T>();
            var i = points.Count - 1;
            for (; i >= 0; i--)
            {
                if (timestamps[i] > time) { result.Add(points[i]); }
                else break;
            }
            result.Reverse();

            // lastTime is the timestamp of the oldest returned element, 3 in the example above, or
            // the given time when nothing is newer.
            if (i < points.Count - 1) lastTime = timestamps[i + 1];
            else lastTime = time;

            return result;
        }

        public IList<T> FindElementsLaterThan(float time, System.Predicate<T> predicate)
        {
            var result = new List<T>();
            for (var i = points.Count - 1; i >= 0; i--)
            {
                if (timestamps[i] > time)
                {
                    // Elements failing the predicate are skipped without ending the scan.
                    if (predicate(points[i])) result.Add(points[i]);
                }
                else break;
            }

            result.Reverse();
            return result;
        }
    }
}
