// Stand-in for the Unity engine: camera, sound, particles, renderers, animator and cursor. Nothing is drawn
// or heard: what a player would see or hear change is printed.
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    // Orthographic, a 1600 x 900 pixel screen, 100 pixels a world unit, the screen's centre at the camera.
    public class Camera : Behaviour
    {
        public static Camera main => Engine.Objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
            => ViewportToWorldPoint(new Vector3(position.x / 1600, position.y / 900, position.z));

        public Vector3 ViewportToWorldPoint(Vector3 position)
            => new Vector3(transform.position.x + (position.x - 0.5f) * 16, transform.position.y + (position.y - 0.5f) * 9,
                transform.position.z + position.z);
    }

    /// <summary>
    /// The length here is a plain settable field, unlike Unity, where the clip's sound data gives
    /// it and it cannot be set.
    /// </summary>
    public class AudioClip : Object
    {
        // Seconds.
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        float _volume = 1, _endTime = -1;

        public float volume
        {
            get => _volume;
            set { if (_volume != value) Engine.Changed("volume " + gameObject.name + " " + value.ToString(CultureInfo.InvariantCulture)); _volume = value; }
        }

        public bool isPlaying => _endTime >= 0 && (loop || Time.realtimeSinceStartup < _endTime);

        public void Play()
        {
            if (clip == null) return;
            Engine.Print("sound " + clip.name);
            _endTime = Time.realtimeSinceStartup + clip.length;
        }

        public void Stop()
        {
            if (isPlaying) Engine.Print("stop " + clip.name);
            _endTime = -1;
        }

        public void PlayOneShot(AudioClip clip) => Engine.Print("sound " + clip?.name);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Print("sound " + clip?.name);
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public Color startColor;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!isPlaying) Engine.Print("effect " + gameObject.name);
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale;
    }

    public struct Bounds
    {
        public Vector3 extents;
    }

    public class Renderer : Component
    {
        bool _enabled = true;
        public Material material = new Material();
        public Bounds bounds;

        public bool enabled
        {
            get => _enabled;
            set { if (_enabled != value) Engine.Show(gameObject, value); _enabled = value; }
        }
    }

    public class SpriteRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] _positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => _positions[index] = position;
        public Vector3 GetPosition(int index) => _positions[index];
        // Colours are not drawn.
        public void SetColors(Color start, Color end) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// SetBool only prints the value and keeps nothing, whereas Unity's Animator stores it for
        /// GetBool and its transitions.
        /// </summary>
        public void SetBool(string name, bool value) => Engine.Print("animator " + gameObject.name + " " + name + " " + value);
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static void SetCursor(Texture texture, Vector2 hotspot, CursorMode cursorMode)
            => Engine.Print("cursor " + (texture == null ? "default" : texture.name) + " hotspot " + hotspot);
    }
}
