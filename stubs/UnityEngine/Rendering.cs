// Part of the stand-in for the Unity engine: camera, canvas, renderers, materials, particles and assets.
using System;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A perspective camera; Camera.main is made on demand and projects onto a 1920x1080 screen.</summary>
    public class Camera : Behaviour
    {
        internal static Camera _main;

        public float fieldOfView { get; set; } = 60f;

        public static Camera main
        {
            get
            {
                if (_main == null)
                {
                    _main = Object.FindObjectOfType<Camera>() ?? new GameObject("Main Camera").AddComponent<Camera>();
                }
                return _main;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = 540f / MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector3(960f + local.x / local.z * focal, 540f + local.y / local.z * focal, local.z);
        }
    }

    /// <summary>A UI canvas covering the 1920x1080 screen.</summary>
    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public Rect pixelRect { get { return new Rect(0, 0, 1920, 1080); } }
    }

    /// <summary>Alpha for a UI subtree.</summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    /// <summary>A box-shaped hit area.</summary>
    public class BoxCollider : Component
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    /// <summary>Named colour and float shader properties.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            _colors = new Dictionary<string, Color>(source._colors);
            _floats = new Dictionary<string, float>(source._floats);
        }

        public void SetColor(string property, Color value) { _colors[property] = value; }
        public Color GetColor(string property) { Color c; _colors.TryGetValue(property, out c); return c; }
        public void SetFloat(string property, float value) { _floats[property] = value; }
        public float GetFloat(string property) { float f; _floats.TryGetValue(property, out f); return f; }
    }

    /// <summary>Draws with a material; reading material makes this renderer's own copy, as in Unity.</summary>
    public class Renderer : Behaviour
    {
        private Material _material = new Material { name = "Default-Material" };
        private bool _ownCopy;

        public Material sharedMaterial
        {
            get { return _material; }
            set
            {
                _material = value;
                _ownCopy = false;
            }
        }

        public Material material
        {
            get
            {
                if (!_ownCopy)
                {
                    _material = new Material(_material) { name = _material.name + " (Instance)" };
                    _ownCopy = true;
                }
                return _material;
            }
            set
            {
                _material = value;
                _ownCopy = true;
            }
        }
    }

    /// <summary>Renderer of a mesh (and of a TextMesh).</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Renderer of a trail.</summary>
    public class TrailRenderer : Renderer
    {
    }

    /// <summary>Renderer of a particle system.</summary>
    public class ParticleSystemRenderer : Renderer
    {
    }

    /// <summary>The scene's rendering settings; the skybox is a material from the start.</summary>
    public static class RenderSettings
    {
        public static Material skybox = Skybox();

        private static Material Skybox()
        {
            Material m = new Material { name = "Skybox" };
            m.SetColor("_Tint", new Color(0.5f, 0.5f, 0.5f, 0.5f));
            return m;
        }
    }

    /// <summary>An image drawn to; it keeps the material it was last blitted with.</summary>
    public class RenderTexture : Object
    {
        /// <summary>Not Unity API: the material of the last Graphics.Blit into this texture.</summary>
        public Material blitMaterial;

        public RenderTexture(int width, int height, int depth)
        {
        }
    }

    /// <summary>Drawing calls.</summary>
    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
            dest.blitMaterial = mat;
        }
    }

    /// <summary>Pauses all audio.</summary>
    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>A sound (a blank placeholder named after its file).</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>A text resource.</summary>
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    /// <summary>A font with its material.</summary>
    public class Font : Object
    {
        public Material material { get; set; } = new Material { name = "Font Material" };
    }

    /// <summary>Where a TextMesh is anchored.</summary>
    public enum TextAnchor
    {
        MiddleCenter
    }

    /// <summary>Legacy 3D text.</summary>
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; }
        public Font font { get; set; }
        public TextAnchor anchor { get; set; }
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>A colour gradient; starts with two white keys, as in Unity.</summary>
    public class Gradient
    {
        private GradientColorKey[] _colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return _colorKeys.ToArray(); }
            set { _colorKeys = value.ToArray(); }
        }
    }

    /// <summary>A colour at a time of a gradient.</summary>
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time)
        {
            this.color = color;
            this.time = time;
        }
    }

    /// <summary>Particles: only the module values the effects set, kept as values.</summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        internal float _rateOverTime = 10f;
        internal float _startSizeMultiplier = 1f;
        internal Vector3 _startSize3DMultiplier = Vector3.one;
        internal float _noiseStrength = 1f;
        internal float _startSpeedMultiplier = 1f;
        internal Gradient _colorOverLifetime = new Gradient();
        internal Gradient _colorBySpeed = new Gradient();

        public MainModule main { get { return new MainModule { _ps = this }; } }
        public EmissionModule emission { get { return new EmissionModule { _ps = this }; } }
        public NoiseModule noise { get { return new NoiseModule { _ps = this }; } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule { _ps = this }; } }
        public ColorBySpeedModule colorBySpeed { get { return new ColorBySpeedModule { _ps = this }; } }

        /// <summary>A gradient of a colour module.</summary>
        public struct MinMaxGradient
        {
            public Gradient gradient;

            public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient { gradient = gradient }; }
        }

        /// <summary>Start size and speed multipliers.</summary>
        public struct MainModule
        {
            internal ParticleSystem _ps;

            public float startSizeMultiplier { get { return _ps._startSizeMultiplier; } set { _ps._startSizeMultiplier = value; } }
            public float startSpeedMultiplier { get { return _ps._startSpeedMultiplier; } set { _ps._startSpeedMultiplier = value; } }
            public float startSizeXMultiplier { get { return _ps._startSize3DMultiplier.x; } set { _ps._startSize3DMultiplier.x = value; } }
            public float startSizeYMultiplier { get { return _ps._startSize3DMultiplier.y; } set { _ps._startSize3DMultiplier.y = value; } }
            public float startSizeZMultiplier { get { return _ps._startSize3DMultiplier.z; } set { _ps._startSize3DMultiplier.z = value; } }
        }

        /// <summary>Emission rate.</summary>
        public struct EmissionModule
        {
            internal ParticleSystem _ps;

            public float rateOverTimeMultiplier { get { return _ps._rateOverTime; } set { _ps._rateOverTime = value; } }
        }

        /// <summary>Noise strength.</summary>
        public struct NoiseModule
        {
            internal ParticleSystem _ps;

            public float strengthMultiplier { get { return _ps._noiseStrength; } set { _ps._noiseStrength = value; } }
        }

        /// <summary>Colour over a particle's lifetime.</summary>
        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem _ps;

            public MinMaxGradient color { get { return _ps._colorOverLifetime; } set { _ps._colorOverLifetime = value.gradient; } }
        }

        /// <summary>Colour by particle speed.</summary>
        public struct ColorBySpeedModule
        {
            internal ParticleSystem _ps;

            public MinMaxGradient color { get { return _ps._colorBySpeed; } set { _ps._colorBySpeed = value.gradient; } }
        }
    }
}
