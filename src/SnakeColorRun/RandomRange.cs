using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    //  The base class for all random components. This abstracts all of the randoms into 1 class.
    /// </summary>
    public abstract class RandomRange : MonoBehaviour {
        public float minValue;
        public float maxValue;

        /// <summary>
        //  The subclass will handle how to implement each of these values.
        /// </summary>
        /// <param name="value">The random value that has been generated.</param>
        protected abstract void SetValue(float value);

        /// <summary>
        /// One value per object, drawn at Start from the inclusive float range.
        /// </summary>
        private void Start() {
            SetValue(Random.Range(minValue, maxValue));
        }
    }

}
