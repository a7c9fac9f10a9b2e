// Stand-in for Unity's built-in components and assets with no output: Animator (parameters and a current state), sound, particles, lights, renderers, materials, sprites, cameras, TextMesh.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        // Stands in for the controller asset: the tag of each state, by name.
        public Dictionary<string, string> stateTags = new Dictionary<string, string>();
        public string currentState = "";
        public float speed = 1;
        public bool applyRootMotion;
        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out var v) ? v : 0; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }
        public void Play(string stateName) { Play(stateName, -1, 0); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0); }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
        public void CrossFade(string stateName, float transitionDuration) { currentState = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            stateTags.TryGetValue(currentState, out var tag);
            return new AnimatorStateInfo { name = currentState, tag = tag ?? "" };
        }
        public void Rebind() { }
        public void Update(float deltaTime) { }
        public Transform GetBoneTransform(HumanBodyBones bone) { return null; }
    }
    public enum HumanBodyBones { Hips, Head }
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string name, tag;
        public float normalizedTime, length;
        public bool IsName(string n) { return name == n || (name != null && name.EndsWith("." + n)); }
        public bool IsTag(string t) { return tag == t; }
    }

    public class AudioClip : Object { public float length; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true, mute;
        public float volume = 1, pitch = 1, spatialBlend, time;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        float startedAt = -1;
        bool playing;
        public bool isPlaying
        {
            get
            {
                if (!playing) return false;
                if (!loop && clip != null && clip.length > 0 && Time.time - startedAt >= clip.length) playing = false;
                return playing;
            }
        }
        internal override void WakeUp() { bool first = !awoken; base.WakeUp(); if (first && playOnAwake && clip != null) Play(); }
        internal override void Disabled() { playing = false; }
        public void Play() { playing = true; startedAt = Time.time; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }
    public class AudioListener : Behaviour { }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem ps;
            public bool loop { get { return ps.m_loop; } set { ps.m_loop = value; } }
            public float duration { get { return ps.m_duration; } set { ps.m_duration = value; } }
            public float simulationSpeed { get { return ps.m_speed; } set { ps.m_speed = value; } }
            public MinMaxGradient startColor { get { return ps.m_color; } set { ps.m_color = value; } }
            public MinMaxCurve startSize { get { return ps.m_size; } set { ps.m_size = value; } }
            public MinMaxCurve startLifetime { get { return ps.m_life; } set { ps.m_life = value; } }
            public MinMaxCurve startSpeed { get { return ps.m_startSpeed; } set { ps.m_startSpeed = value; } }
            public bool playOnAwake { get { return ps.m_playOnAwake; } set { ps.m_playOnAwake = value; } }
        }
        public struct EmissionModule
        {
            internal ParticleSystem ps;
            public bool enabled { get { return ps.m_emission; } set { ps.m_emission = value; } }
            public MinMaxCurve rateOverTime { get; set; }
        }
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float c) { constant = c; }
            public static implicit operator MinMaxCurve(float c) { return new MinMaxCurve(c); }
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient(c); }
        }
        internal bool m_loop, m_playOnAwake = true, m_emission = true;
        internal float m_duration = 5, m_speed = 1;
        internal MinMaxGradient m_color = new MinMaxGradient(Color.white);
        internal MinMaxCurve m_size = 1, m_life = 5, m_startSpeed = 5;
        float startedAt = -1;
        bool playing, woke;
        public MainModule main { get { return new MainModule { ps = this }; } }
        public EmissionModule emission { get { return new EmissionModule { ps = this }; } }
        public float time { get { return playing ? Time.time - startedAt : 0; } }
        internal override void WakeUp() { base.WakeUp(); if (!woke) { woke = true; if (m_playOnAwake) Play(); } }
        public bool isPlaying
        {
            get
            {
                if (playing && !m_loop && Time.time - startedAt >= m_duration / Math.Max(m_speed, 1e-4f)) playing = false;
                return playing && gameObject.activeInHierarchy;
            }
        }
        public bool isStopped { get { return !isPlaying; } }
        public bool IsAlive() { return isPlaying; }
        public bool IsAlive(bool withChildren) { return isPlaying; }
        public int particleCount { get { return isPlaying ? 1 : 0; } }
        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            playing = true; startedAt = Time.time;
            if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>(true)) if (c != this) c.Play(false);
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>(true)) if (c != this) c.Stop(false);
        }
        public void Pause() { playing = false; }
        public void Clear() { }
        public void Emit(int count) { if (!playing) { playing = true; startedAt = Time.time; } }
    }

    public enum LightType { Spot, Directional, Point, Area }
    public class Light : Behaviour
    {
        public float intensity = 1, range = 10, spotAngle = 30;
        public Color color = Color.white;
        public LightType type = LightType.Point;
    }
    public class LensFlare : Behaviour { public float brightness = 1; }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_material;
        public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float time = 5; public void Clear() { } }
    public class LineRenderer : Renderer { public void SetPosition(int i, Vector3 p) { } }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { if (source != null) color = source.color; }
        public void SetColor(string name, Color c) { color = c; }
        public Color GetColor(string name) { return color; }
        public void SetFloat(string name, float v) { }
    }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Font : Object { }
    public class Mesh : Object { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        static readonly List<Camera> all = new List<Camera>();
        internal static void ResetAll() { all.Clear(); }
        public static Camera main
        {
            get { return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
        // A plain perspective projection onto the screen.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float f = (Screen.height / 2f) / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float z = Math.Abs(v.z) < 1e-5f ? 1e-5f : v.z;
            return new Vector3(Screen.width / 2f + v.x * f / z, Screen.height / 2f + v.y * f / z, v.z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            float f = (Screen.height / 2f) / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var dir = new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, f);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static bool fog;
        public static Color ambientLight;
    }
}
