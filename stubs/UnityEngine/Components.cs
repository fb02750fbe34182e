// Stand-in for Unity's built-in components and assets as plain state holders: Camera, renderers, sprites,
// materials' texture offsets, particle colours, audio, the animator's current state and blank textures.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                var go = GameObject.FindWithTag("MainCamera");
                return go ? go.GetComponent<Camera>() : null;
            }
        }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out var v) ? v : Vector2.zero; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;

        public MainModule main { get { return new MainModule { system = this }; } }

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get { return system.startColor; } set { system.startColor = value; } }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        /// <summary>Mutes every source while true.</summary>
        public static bool pause;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>A trigger goes to the state of the same name.</summary>
    public class Animator : Behaviour
    {
        public string state = "";
        public void Play(string stateName) { state = stateName; }
        public void SetTrigger(string name) { state = name; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }

    public enum TextureFormat { RGB24 = 3 }

    /// <summary>A texture of blank pixels: nothing renders here, so reading the screen reads blank.</summary>
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }
    }
}
