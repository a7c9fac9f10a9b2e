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

        public void SetFloat(string name, float value) { floats[name] = value; }
        /// <summary>
        /// dampTime and deltaTime are ignored and the value is set at once; Unity moves the
        /// parameter toward it over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out var v) ? v : 0; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        /// <summary>
        /// The trigger stays true until ResetTrigger; in Unity, a transition that uses a trigger
        /// clears it.
        /// </summary>
        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }
        public void Play(string stateName) { Play(stateName, -1, 0); }
        /// <summary>
        /// layer and normalizedTime are ignored, and AnimatorStateInfo's normalizedTime and length
        /// are never set, unlike Unity, which reports how far the state has played.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            stateTags.TryGetValue(currentState, out var tag);
            return new AnimatorStateInfo { name = currentState, tag = tag ?? "" };
        }
        public void Rebind() { }
        /// <summary>
        /// Does nothing; Unity's Animator.Update evaluates the animator by deltaTime.
        /// </summary>
        public void Update(float deltaTime) { }
    }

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
        public bool loop, playOnAwake = true;
        public float volume = 1, pitch = 1, spatialBlend;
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
        public void Stop() { playing = false; }
    }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem ps;
            public bool loop { get { return ps.m_loop; } set { ps.m_loop = value; } }
            public float duration { get { return ps.m_duration; } set { ps.m_duration = value; } }
        }
        internal bool m_loop, m_playOnAwake = true;
        internal float m_duration = 5;
        float startedAt = -1;
        bool playing, woke;
        public MainModule main { get { return new MainModule { ps = this }; } }
        internal override void WakeUp() { base.WakeUp(); if (!woke) { woke = true; if (m_playOnAwake) Play(); } }
        public bool isPlaying
        {
            get
            {
                if (playing && !m_loop && Time.time - startedAt >= m_duration) playing = false;
                return playing && gameObject.activeInHierarchy;
            }
        }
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
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }
    public class LensFlare : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_material;
        /// <summary>
        /// Gives a new blank Material on first read; Unity's renderer.material returns a copy of
        /// the renderer's shared material.
        /// </summary>
        public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
    }
    public class Sprite : Object { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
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
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }
}
