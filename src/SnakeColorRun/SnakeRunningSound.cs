/*
 * Drives the AudioSource on the same object for the running sound, with pitch tied to snake speed;
 * the methods are virtual so subclasses can replace them.
 */
using UnityEngine;
namespace SnakeColorRun {
    public class SnakeRunningSound : MonoBehaviour {

        private AudioSource audioSource;
        public float pitchBySpeedScale = 1;

        private void Start() {
            audioSource = GetComponent<AudioSource> ();
        }

        public virtual void Play() {
            audioSource.Play ();
        }

        public virtual void Stop() {
            audioSource.Stop ();
        }

        public virtual void SetSnakeSpeed(float speed) {
            // Example: speed 0.05 with scale 20 gives pitch 1.
            audioSource.pitch = speed * pitchBySpeedScale;
        }
    }

}
