/*
 * Scrolls a strip in two ways at once. The object slides back along z and wraps every tileSizeZ
 * units, and each wrap moves the shared material's texture x offset on by a quarter, cycling
 * through four frames. OnDisable restores the saved offset, since sharedMaterial edits reach every
 * renderer using it.
 */
using UnityEngine;

namespace SnakeColorRun {

    /// <summary>
    /// Scrolls UV mapped texture strip
    /// </summary>
    public class StripScroller : BackgroundController {
        public float tileSizeZ;

        private Vector2 savedOffset;
        private Vector3 startPosition;
        private Renderer _renderer;

        private void Start() {
            _renderer = GetComponent<Renderer> ();

            startPosition = transform.position;
            savedOffset = _renderer.sharedMaterial.GetTextureOffset ("_MainTex");
        }

        private void Update() {
            // X axis
            float x = Mathf.Repeat(Time.time * scrollSpeed, tileSizeZ * 4);
            x = x / tileSizeZ;
            x = Mathf.Floor(x);
            // Quarter steps: with tileSizeZ 2, speed 1 and t 5, Repeat gives 5, dividing by 2
            // gives 2.5, floor gives 2, and dividing by 4 gives an offset of 0.5.
            x = x / 4;
            Vector2 offset = new Vector2 (x, savedOffset.y);
            _renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);

            // y axis
            float y = Mathf.Repeat(Time.time * scrollSpeed, tileSizeZ);
            // At the same t, Repeat gives 1, so the object sits 1 unit behind its start along z.
            transform.position = startPosition + Vector3.back * y;
        }

        void OnDisable() {
            _renderer.sharedMaterial.SetTextureOffset ("_MainTex", savedOffset);
        }

    }

}
