// Stand-in for the Unity engine's rendering (Camera, renderers, Material, Shader, textures,
// ParticleSystem, CommandBuffer): these keep what the game sets and reads. Nothing is drawn
// and no particle is emitted.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum CameraEvent { BeforeImageEffects, AfterEverything }
    public enum BuiltinRenderTextureType { CameraTarget }

    public class CommandBuffer
    {
        public string name { get; set; }

        public void Blit(Texture source, BuiltinRenderTextureType dest) { }
    }
}

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, unlike Unity, which returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; }

        public Vector2 mainTextureOffset { get; set; }

        /// <summary>
        /// The property name is ignored and the main texture offset is always set, unlike Unity,
        /// which sets the named texture's offset.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 offset) { mainTextureOffset = offset; }
    }

    public class Texture : Object
    {
        public FilterMode filterMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public bool useMipMap { get; set; }

        public RenderTexture(int width, int height, int depth) { }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public int cullingMask { get; set; } = -1;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        public Matrix4x4 projectionMatrix { get { return Matrix4x4.Perspective(fieldOfView, (float)Screen.width / Screen.height, nearClipPlane, farClipPlane); } }

        // camera space looks down -z
        public Matrix4x4 worldToCameraMatrix { get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * transform.worldToLocalMatrix; } }

        public void AddCommandBuffer(Rendering.CameraEvent evt, Rendering.CommandBuffer buffer) { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] m_positions = new Vector3[0];

        public int positionCount { get { return m_positions.Length; } }
        public Vector3 GetPosition(int index) { return m_positions[index]; }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MainModule
        {
            public float startSpeedMultiplier { get; set; }
            public float gravityModifierMultiplier { get; set; }
        }

        public struct EmissionModule
        {
            public MinMaxCurve rateOverDistance { get; set; }
            public float rateOverTimeMultiplier { get; set; }
        }

        public struct ShapeModule { }

        private bool m_playing;

        /// <summary>
        /// Each read returns a new struct whose settings are kept nowhere, unlike Unity, whose
        /// module structs write through to the particle system.
        /// </summary>
        public MainModule main { get; } = new MainModule();
        public EmissionModule emission { get; } = new EmissionModule();
        public ShapeModule shape { get; } = new ShapeModule();
        public bool isPlaying { get { return m_playing; } }

        public void Play(bool withChildren = true) { m_playing = true; }
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) { m_playing = false; }
        public void Clear() { }
        public void Simulate(float t, bool withChildren = true, bool restart = true) { }
        /// <summary>
        /// Always 0 here and the array is left untouched, unlike Unity, which copies the live
        /// particles into it.
        /// </summary>
        public int GetParticles(Particle[] particles) { return 0; }
        public void SetParticles(Particle[] particles, int size) { }
    }
}
