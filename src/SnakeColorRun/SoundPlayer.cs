/*
 * Plays one sound through GameManager's soundManager when this object starts.
 */
using System;
using UnityEngine;

namespace SnakeColorRun {

    public class SoundPlayer : MonoBehaviour {

        [Serializable]
        public enum SoundType {
            FoodCollect,
            RainbowCollect,
            BlockSuccess,
            BlockFailed
        }
        public SoundType soundType;
        public float startDelay;

        private void Start() {
            // Calls the soundManager method whose name equals the enum member's name, such as
            // BlockFailed, after startDelay seconds, so the names must match exactly.
            SnakeColorRun.GameManager.instance.soundManager.Invoke(soundType.ToString(), startDelay);
        }

    }

}
