/*
 * Gives a sprite one random color from altColors at start, using this object's SpriteRenderer when
 * none is assigned.
 */
using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// Sets random color for sprite renderer
    /// </summary>
    public class RandomColor : MonoBehaviour {
        public SpriteRenderer spriteRenderer;
        public Color[] altColors;

        private void Start() {
            if (!spriteRenderer) {
                spriteRenderer = GetComponent<SpriteRenderer> ();
            }

            // The int Range upper bound is exclusive, so every entry can be picked.
            spriteRenderer.color = altColors [Random.Range (0, altColors.Length)];
        }

    }

}
