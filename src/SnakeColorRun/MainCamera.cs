/*
 * Sizes the main camera at each game start so the running lanes fill the screen width; it
 * subscribes in Start and unsubscribes in OnDisable.
 */
using UnityEngine;


namespace SnakeColorRun {

    public class MainCamera : MonoBehaviour {

        private void Start() {
            GameManager.instance.gameStartEvent.AddListener (SetupCamera);
        }

        private void OnDisable() {
            GameManager.instance.gameStartEvent.RemoveListener (SetupCamera);
        }

        private void SetupCamera() {
            // adjust orthographicSize to zoom to the whole Snake Lane
            var numLane = GameManager.instance.config.numRunningLanes;
            var whRatio = (float) Screen.height / Screen.width;
            // Half the visible width is orthographicSize times width/height, which comes to
            // numLane/2. Example: 5 lanes at 1080x1920 gives size 4.44.
            Camera.main.orthographicSize = numLane * whRatio / 2;
        }

    }
}
