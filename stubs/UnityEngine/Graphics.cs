// Stands in for Unity's orthographic Camera, renderers, legacy Animation, Animator, ParticleSystem,
// AudioSource and UnityEngine.Rendering.SortingGroup: they keep the state the game sets and reads (an
// AudioSource prints the clips it plays).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (var c in Engine.cameras) if (!c.destroyed && c.on && c.go.live && c.go.tag == "MainCamera") return c;
                return null;
            }
        }

        // Screen (0..width, 0..height) spans the camera x +- size * aspect and y +- size; z is the distance.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1f, endWidth = 1f;
        Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public float time, length = 1f;
        public bool enabled;
    }

    // Legacy Animation: states in the order added; a playing state is an enabled one, advanced by scaled
    // time and stopped (rewound) at its end. A name never added becomes a blank 1 s state. A clip named
    // "...Disappear..." takes its object off the screen at its end (deactivates it).
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public void AddClip(AnimationClip clip, string newName) => states.Add(new AnimationState { name = newName, length = clip.length });
        public AnimationState this[string name]
        {
            get
            {
                var s = states.Find(x => x.name == name);
                if (s == null) states.Add(s = new AnimationState { name = name });
                return s;
            }
        }
        public bool isPlaying => states.Exists(s => s.enabled);
        public bool Play(string animation)
        {
            var s = this[animation];
            foreach (var o in states) if (o != s && o.enabled) { o.enabled = false; o.time = 0; }
            s.enabled = true;
            return true;
        }
        public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0; } }
        public void Sample() { }
        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
        internal void Tick(float dt)
        {
            foreach (var s in states)
                if (s.enabled && (s.time += dt) >= s.length) { s.enabled = false; s.time = 0; if (s.name.Contains("Disappear")) gameObject.SetActive(false); }
        }
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>(); // stand-in: SetTrigger calls since the last Rebind
        public void SetTrigger(string name) => triggers.Add(name);
        public void Rebind() => triggers.Clear();
    }

    // Plays from activation (play on awake) until Stop or deactivation; holds the particles set on it.
    public class ParticleSystem : Component
    {
        internal bool playing, playOnAwake = true;
        int maxParticles = 1000;
        Vector3 shapeScale = Vector3.one;
        Particle[] particles = new Particle[0];

        public struct Particle { public Vector3 position; }
        public struct MainModule
        {
            internal ParticleSystem ps;
            public int maxParticles { get => ps.maxParticles; set => ps.maxParticles = value; }
        }
        public struct ShapeModule
        {
            internal ParticleSystem ps;
            public Vector3 scale { get => ps.shapeScale; set => ps.shapeScale = value; }
        }

        public MainModule main => new MainModule { ps = this };
        public ShapeModule shape => new ShapeModule { ps = this };
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public int GetParticles(Particle[] buffer)
        {
            int n = Math.Min(buffer.Length, particles.Length);
            Array.Copy(particles, buffer, n);
            return n;
        }
        public void SetParticles(Particle[] buffer, int size)
        {
            particles = new Particle[size];
            Array.Copy(buffer, particles, size);
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public void PlayOneShot(AudioClip clip) => Debug.Log("AudioSource PlayOneShot: " + clip.name); // no sound device: printed instead
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}
