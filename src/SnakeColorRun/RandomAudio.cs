/*
 * Plays the attached AudioSource with a random clip from altClips and a random pitch in [minPitch,
 * maxPitch] each time Play is called.
 */
using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// Plays random audio clip
    /// </summary>
    public class RandomAudio : MonoBehaviour {

        public AudioClip[] altClips;
        public float minPitch;
        public float maxPitch;

        private AudioSource audioSource;

        private void Start() {
            audioSource = GetComponent<AudioSource> ();
        }

        public void Play() {
            // With no alternatives the clip already on the source plays; the int Range excludes
            // its upper bound, so idx runs 0 to Length-1.
            if (altClips.Length > 0) {
                int idx = Random.Range(0, altClips.Length);
                audioSource.clip = altClips [idx];
            }
            audioSource.pitch = Random.Range(minPitch, maxPitch);
            audioSource.Play ();
        }
    }

}
