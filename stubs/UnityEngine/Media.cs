// Stand-in for the game engine's camera, screen, particles, sprites, audio, device and application
// services (no renderer, no audio output, no device): each keeps the state the game sets and reads,
// and prints what a player would see or hear happen.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic, looking along +z, never turned.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main => Engine.Live<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
        }
    }

    /// <summary>A portrait phone screen, in pixels.</summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>Module values are kept; no particle is simulated or drawn.</summary>
    public class ParticleSystem : Component
    {
        private bool _loop = true;
        private Gradient _startColor;
        private float _rateOverTime = 10;
        private float _arcSpread;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        public struct MainModule
        {
            private readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }
            public bool loop { get { return _system._loop; } set { _system._loop = value; } }
            public Gradient startColor { get { return _system._startColor; } set { _system._startColor = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;
            internal EmissionModule(ParticleSystem system) { _system = system; }
            public float rateOverTime { get { return _system._rateOverTime; } set { _system._rateOverTime = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem _system;
            internal ShapeModule(ParticleSystem system) { _system = system; }
            public float arcSpread { get { return _system._arcSpread; } set { _system._arcSpread = value; } }
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays nothing aloud: a source is playing from Play until its clip's length has passed
    /// (always, when it loops).</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float pitch = 1f;
        private bool _playing;
        private float _startedAt;

        public bool isPlaying => _playing && clip != null && (loop || Time.time - _startedAt < clip.length);

        public void Play()
        {
            _playing = true;
            _startedAt = Time.time;
            Console.WriteLine("sound: " + name + " plays");
        }

        public void Stop()
        {
            _playing = false;
            Console.WriteLine("sound: " + name + " stops");
        }

        internal override void EngineAwake()
        {
            if (playOnAwake)
                Play();
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    /// <summary>No device here: a vibration is printed.</summary>
    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("device: vibrate");
    }

    public static class Application
    {
        /// <summary>The setting PERSISTENT_DATA_PATH, else a folder in the user's local data; made
        /// when missing, as the engine does.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game", "save");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
    }
}
