// Stand-in for Unity's audio, particles, animators and renderers: they record their state (playing, clip,
// positions, enabled) and draw or sound nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 c, Vector3 s) { center = c; size = s; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float time;
        [System.NonSerialized] public bool isPlaying;
        [System.NonSerialized] public int playCount;
        /// <summary>
        /// isPlaying stays true until Stop or Pause, even for a clip that does not loop, and time
        /// never moves; Unity's source stops by itself at the clip's end.
        /// </summary>
        public void Play() { isPlaying = true; playCount++; }
        public void PlayOneShot(AudioClip c, float v = 1) { playCount++; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public MainModule main = new MainModule();
        public float startRotation;
        public float duration => main.duration;
        [System.NonSerialized] public bool isPlaying;
        [System.NonSerialized] public int playCount;
        public void Play() { isPlaying = true; playCount++; }
        public void Play(bool withChildren) => Play();
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) => Stop();
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Pause() { isPlaying = false; }
        [System.Serializable]
        public class MainModule
        {
            public float duration = 1, startRotation, startLifetime = 1, startSpeed = 1, simulationSpeed = 1;
            public bool loop;
            public Color startColor = Color.white;
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        [System.NonSerialized] public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [System.NonSerialized] public string state;
        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out object v) && v is bool b && b;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public void Play(string s) { state = s; }
        public void Play(string s, int layer, float t) { state = s; }
        public void Play(int hash, int layer, float t) { state = hash.ToString(); }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Bounds are always a unit box at the world position, where Unity measures the drawn mesh
        /// or sprite.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        [System.NonSerialized] Vector3[] points = new Vector3[2];
        public float startWidth = 0.1f, endWidth = 0.1f;
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
        public int positionCount { get => points.Length; set => System.Array.Resize(ref points, value); }
        public void SetPosition(int i, Vector3 p) => points[i] = p;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 1, startWidth = 0.1f, endWidth;
        [System.NonSerialized] public int clearCount;
        public void Clear() { clearCount++; }
    }
}
