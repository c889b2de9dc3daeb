// Stand-in for the Unity engine: camera, light, animation events, sound, particles, lines, UI and scene
// loading, written from the scripts' calls. Nothing is drawn and no sound is played. Not the engine's code.
using System.Linq;

namespace UnityEngine
{
    /// <summary>A top-down orthographic camera over an 800 × 600 screen.</summary>
    public class Camera : Behaviour
    {
        /// <summary>Half the visible height, in world units.</summary>
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>The point under the pixel, position.z below the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var unitsPerPixel = orthographicSize / 300;
            var at = transform.position;
            return new Vector3(at.x + (position.x - 400) * unitsPerPixel, at.y - position.z,
                at.z + (position.y - 300) * unitsPerPixel);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(position), Vector3.down);
    }

    public class Light : Behaviour
    {
        public float spotAngle = 30;
        public float intensity = 1;
    }

    /// <summary>Calls each event's method on the object's behaviours when its time since activation is reached.</summary>
    public class Animator : Behaviour
    {
        public (float time, string method)[] events = { };
        float clock;

        internal override void Activated() => clock = 0;

        internal void Advance()
        {
            var from = clock;
            clock += Time.deltaTime;
            foreach (var e in events.Where(e => e.time > from && e.time <= clock)) Host.Send(gameObject, e.method);
        }
    }

    /// <summary>A named placeholder with a length and no samples.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name, float length) => (this.name, this.length) = (name, length);

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        float playedAt = -1;

        public bool isPlaying => clip != null && playedAt >= 0 && (loop || Time.time - playedAt < clip.length);

        public void Play() => playedAt = Time.time;

        public void Stop() => playedAt = -1;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool playOnAwake = true;
        float playedAt = -1;

        public void Play() => playedAt = Time.time;

        public void Stop() => playedAt = -1;

        public bool IsAlive() => playedAt >= 0 && Time.time - playedAt < duration;

        internal override void Activated()
        {
            if (playOnAwake) Play();
        }
    }

    public class LineRenderer : Component
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
        public float maxValue = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Clears the scene and builds the named one through what the host registered.</summary>
        public static void LoadScene(string sceneName) => Host.Load(sceneName);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
