/*
 * Sets the attached AudioSource's pitch once at start to a random value from RandomRange.
 */
using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// sets random audio pitch
    /// </summary>
    public class RandomPitch : RandomRange {

        protected override void SetValue (float value) {
            AudioSource audioSource = GetComponent<AudioSource>();
            audioSource.pitch = value;
        }
    }

}
