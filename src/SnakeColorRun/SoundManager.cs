/*
 * Plays the theme's audio. It follows GameManager's start, revive and game-over events to run the
 * background music and snake running sound. It also exposes one-shot methods for item and block
 * sounds and a speed setter. Each theme's sound prefab supplies a fresh instance, so subscriptions
 * are made in Start and dropped in OnDisable, which also runs when GameManager destroys the
 * instance on a theme change.
 */
using UnityEngine;

namespace SnakeColorRun
{
    public class SoundManager : MonoBehaviour
    {
        // game item sounds
        public RandomAudio foodCollectSound;
        public RandomAudio rainbowCollectSound;
        public RandomAudio blockSuccessSound;
        public RandomAudio blockFailedSound;

        // game backgroundsounds
        public AudioSource backgroundMusic;
        public SnakeRunningSound snakeSound;

        // game control sounds
        public AudioSource gameOverSound;
        public AudioSource gameReviveSound;

        void Start()
        {
            GameManager.instance.gameStartEvent.AddListener(OnGameStart);
            GameManager.instance.gameReviveEvent.AddListener(OnGameRevive);
            GameManager.instance.gameOverEvent.AddListener(OnGameOver);
        }

        void OnDisable()
        {
            GameManager.instance.gameStartEvent.RemoveListener(OnGameStart);
            GameManager.instance.gameReviveEvent.RemoveListener(OnGameRevive);
            GameManager.instance.gameOverEvent.RemoveListener(OnGameOver);
        }

        /// <summary>
        /// Background and snake sources are optional; each plays only when assigned.
        /// </summary>
        void OnGameStart()
        {
            if (backgroundMusic)
            {
                backgroundMusic.Play();
            }

            if (snakeSound)
            {
                snakeSound.Play();
            }
        }

        void OnGameRevive()
        {
            if (gameReviveSound)
            {
                gameReviveSound.Play();
            }

            if (backgroundMusic)
            {
                backgroundMusic.Play();
            }

            if (snakeSound)
            {
                snakeSound.Play();
            }
        }

        void OnGameOver()
        {
            if (backgroundMusic)
            {
                backgroundMusic.Stop();
            }

            if (snakeSound)
            {
                snakeSound.Stop();
            }

            if (gameOverSound)
            {
                gameOverSound.Play();
            }
        }

        /// <summary>
        /// The RandomAudio fields are not null-checked, so they must be assigned on the prefab.
        /// </summary>
        public void FoodCollect()
        {
            foodCollectSound.Play();
        }

        public void RainbowCollect()
        {
            rainbowCollectSound.Play();
        }

        public void BlockSuccess()
        {
            blockSuccessSound.Play();
        }

        public void BlockFailed()
        {
            blockFailedSound.Play();
        }

        /// <summary>
        /// Reached through GameManager.OnGameSpeed.
        /// </summary>
        public void SetGameSpeed(float speed)
        {
            if (snakeSound)
            {
                snakeSound.SetSnakeSpeed(speed);
            }
        }

    }
}
