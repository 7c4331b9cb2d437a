// Stands in for Unity's colours, sprites, renderers, camera and audio: values are held, nothing is drawn or played.
namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color32(Color c) { return new Color32(B(c.r), B(c.g), B(c.b), B(c.a)); }
        static byte B(float v) { return (byte)System.Math.Round(Mathf.Clamp01(v) * 255f); }
    }

    public class Sprite : Object { }
    public class Material : Object { public Vector2 mainTextureOffset; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = new Color(1f, 1f, 1f, 1f); }
    public struct SortingLayer { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// aspect starts fixed at 16:9 here, whereas Unity derives it from the screen or target
        /// size.
        /// </summary>
        public float orthographicSize = 5f, aspect = 16f / 9f;
        public Color backgroundColor;
        // Orthographic projection: the camera's view spans 0..1 on both axes.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
        }
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        /// <summary>
        /// isPlaying is always false in this stub, even right after Play, unlike Unity, where it is
        /// true while a clip plays; Play, Pause and PlayOneShot do nothing here.
        /// </summary>
        public bool isPlaying { get { return false; } }
        public void Play() { }
        public void Pause() { }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }
}
