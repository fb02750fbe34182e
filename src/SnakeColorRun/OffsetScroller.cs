/*
 * Scrolls the main texture's y offset at scrollSpeed, wrapping within [0,1), and keeps the x
 * offset it started with.
 */
using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// Moves textures offset in Y direction
    /// </summary>
    public class OffsetScroller : BackgroundController {
        private Vector2 savedOffset;
        private Renderer _renderer;

        private void Start() {
            _renderer = GetComponent<Renderer> ();
            savedOffset = _renderer.sharedMaterial.GetTextureOffset ("_MainTex");
        }

        private void Update() {
            float y = Mathf.Repeat(Time.time * scrollSpeed, 1);
            Vector2 offset = new Vector2 (savedOffset.x, y);
            _renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
        }

        void OnDisable() {
            // Puts back the offset read in Start, since edits to sharedMaterial reach every
            // renderer using that material.
            _renderer.sharedMaterial.SetTextureOffset ("_MainTex", savedOffset);
        }

    }

}
