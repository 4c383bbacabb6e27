// Stands in for Unity's rendering: nothing is drawn, but textures keep their pixels and
// materials what is set on them. Also the Animator and the ParticleSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture : Object
    {
        public int width, height;
        Color32[] _pixels;

        /// <summary>
        /// Bottom row first; made on first use, clear until then.
        /// </summary>
        internal Color32[] Pixels { get { return _pixels ?? (_pixels = new Color32[width * height]); } }
        internal bool IsClear { get { return _pixels == null; } }

        internal void CopyFrom(Texture source)
        {
            _pixels = source.IsClear ? null : (Color32[])source._pixels.Clone();
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public void SetPixel(int x, int y, Color color) { Pixels[x + y * width] = color; }
        public Color GetPixel(int x, int y) { return Pixels[x + y * width]; }
        public Color32[] GetPixels32() { return (Color32[])Pixels.Clone(); }
        public void Apply() { }

        /// <summary>
        /// Copies the rectangle of RenderTexture.active to destX, destY.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            if (from == null || from.IsClear && IsClear)
            {
                return;
            }
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    Pixels[destX + x + (destY + y) * width] = from.Pixels[(int)source.x + x + ((int)source.y + y) * from.width];
                }
            }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Shader shader;
        /// <summary>
        /// The pass of the last Blit through this material: -1 for all passes, null before any.
        /// </summary>
        public int? blitPass;
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(string name, float value) { _values[name] = value; }
        public void SetColor(string name, Color value) { _values[name] = value; }
        public void SetVector(string name, Vector4 value) { _values[name] = value; }
        public void SetTexture(string name, Texture value) { _values[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public Color GetColor(string name) { return Get<Color>(name); }
        public Vector4 GetVector(string name) { return Get<Vector4>(name); }
        public Texture GetTexture(string name) { return Get<Texture>(name); }

        T Get<T>(string name)
        {
            object value;
            return _values.TryGetValue(name, out value) ? (T)value : default(T);
        }
    }

    /// <summary>
    /// Shaders don't run: a blit copies the source's pixels.
    /// </summary>
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat = null, int pass = -1)
        {
            if (mat != null)
            {
                mat.blitPass = pass;
            }
            dest.CopyFrom(source);
        }
    }

    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public DepthTextureMode depthTextureMode;

        public static Camera main
        {
            get
            {
                GameObject found = GameObject.FindWithTag("MainCamera");
                return found == null ? null : found.GetComponent<Camera>();
            }
        }

        /// <summary>
        /// Does nothing, unlike Unity, where it draws the camera's view into its target texture.
        /// </summary>
        public void Render() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes, where Unity gives the size of the game's window or screen.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public enum ColorSpace { Gamma, Linear }

    public static class QualitySettings
    {
        public static ColorSpace activeColorSpace = ColorSpace.Gamma;
    }

    public class Animator : Behaviour
    {
        public string playedState;

        /// <summary>
        /// Only records the name; no state machine runs, unlike Unity's Animator.
        /// </summary>
        public void Play(string stateName) { playedState = stateName; }
    }

    public class ParticleSystem : Component
    {
        public int particleCount;

        /// <summary>
        /// Only adds to the count, and particles never expire. In Unity, particles live out their
        /// lifetime and particleCount falls again.
        /// </summary>
        public void Emit(int count) { particleCount += count; }
    }
}
