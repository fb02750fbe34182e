/*
 * Shows one random sprite from altSprites at start, falling back to this object's SpriteRenderer
 * when none is assigned; the index runs 0 to Length-1.
 */
using UnityEngine;

namespace SnakeColorRun {
    public class RandomSprite : MonoBehaviour {
        public SpriteRenderer spriteRenderer;
        public Sprite[] altSprites;

        private void Start() {
            if (!spriteRenderer) {
                spriteRenderer = GetComponent<SpriteRenderer> ();
            }

            spriteRenderer.sprite = altSprites [Random.Range (0, altSprites.Length)];
        }
    }
}
