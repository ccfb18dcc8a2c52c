// Stand-in for the Unity engine: animation, sound, cameras, pictures, renderers, particles and
// input. Nothing is drawn or heard; each keeps the state that the callers read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HumanBodyBones { RightHand }
    public enum KeyCode { None, Space }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
    }

    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object { }

    /// <summary>Maps clip names to the clips that replace them.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimationClip this[string name]
        {
            get => clips.TryGetValue(name, out var c) ? c : null;
            set => clips[name] = value;
        }
    }

    /// <summary>Keeps parameters, layer weights and the state last played.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        int state;
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool isInitialized => enabled && gameObject.activeInHierarchy;
        public static int StringToHash(string name)
        {
            unchecked { int h = (int)2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return h; }
        }
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public float GetLayerWeight(int layer) => weights.TryGetValue(layer, out var w) ? w : layer == 0 ? 1 : 0;
        public void SetLayerWeight(int layer, float weight) => weights[layer] = weight;
        /// <summary>A name without a layer is taken on the base layer.</summary>
        public void Play(string stateName) => state = StringToHash(stateName.Contains('.') ? stateName : "Base Layer." + stateName);
        /// <summary>
        /// The layer argument is ignored, and a state set by Play shows here at once; in Unity the
        /// state info reflects Play only after the animator's next update.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { fullPathHash = state };
        /// <summary>The child named after the bone.</summary>
        public Transform GetBoneTransform(HumanBodyBones bone) =>
            transform.Subtree().FirstOrDefault(t => t.name == bone.ToString());
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays nothing aloud: a source is playing while its clip's length runs.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        float until = -1;
        public int timesPlayed { get; private set; }
        public bool isPlaying => Time.time < until;
        /// <summary>
        /// The playing span is the clip length alone and is not scaled by pitch, as Unity's
        /// playback is, so with a pitch other than one isPlaying lasts for a different time than in
        /// Unity.
        /// </summary>
        public void Play() { if (clip != null) { until = Time.time + clip.length; timesPlayed++; } }
        public void PlayOneShot(AudioClip c) { if (c != null) { until = Math.Max(until, Time.time + c.length); timesPlayed++; } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public RenderTexture targetTexture;
        /// <summary>Draws nothing; counts the renders.</summary>
        public int renderCount { get; private set; }
        public void Render() => renderCount++;
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Texture : Object { }
    public class RenderTexture : Texture { public RenderTexture(int width, int height, int depth) { } }
    /// <summary>Holds the bytes it was made from.</summary>
    public class Texture2D : Texture
    {
        byte[] data = new byte[0];
        public Texture2D(int width, int height) { }
        /// <summary>
        /// Always returns true and keeps the bytes as given; Unity decodes PNG or JPG data into
        /// pixels and returns false for bytes it cannot decode, so GetRawTextureData here gives
        /// back the file bytes, not pixels.
        /// </summary>
        public bool LoadImage(byte[] bytes) { data = bytes; return true; }
        public byte[] GetRawTextureData() => data;
    }
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }

    public class Renderer : Component { public bool enabled = true; }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    /// <summary>Keeps its points.</summary>
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }
        internal LayerMask collidesWith = -1;
        [NonSerialized] internal readonly Dictionary<GameObject, List<ParticleCollisionEvent>> hits = new Dictionary<GameObject, List<ParticleCollisionEvent>>();
        /// <summary>
        /// Only adds to the count, which never falls; in Unity particles die at the end of their
        /// lifetime and particleCount drops with them.
        /// </summary>
        public void Emit(int count) => particleCount += count;
        public CollisionModule collision => new CollisionModule(this);
        public struct CollisionModule
        {
            readonly ParticleSystem ps;
            internal CollisionModule(ParticleSystem ps) { this.ps = ps; }
            public LayerMask collidesWith { get => ps.collidesWith; set => ps.collidesWith = value; }
        }
        /// <summary>Host side: the particles hit other; its scripts get OnParticleCollision.</summary>
        public void Collide(GameObject other, params ParticleCollisionEvent[] events)
        {
            hits[other] = events.ToList();
            gameObject.SendMessage("OnParticleCollision", other, SendMessageOptions.DontRequireReceiver);
        }
    }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; }
        public Vector3 velocity { get; }
        public ParticleCollisionEvent(Vector3 intersection, Vector3 velocity) { this.intersection = intersection; this.velocity = velocity; }
    }

    public static class ParticlePhysicsExtensions
    {
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            if (ps.hits.TryGetValue(go, out var list)) collisionEvents.AddRange(list);
            return collisionEvents.Count;
        }
    }

    public class Canvas : Behaviour { public int sortingOrder; }

    /// <summary>The host's part sets axes, keys and buttons; a key press lasts one frame.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<KeyCode, int> pressed = new Dictionary<KeyCode, int>();
        static readonly HashSet<int> mouse = new HashSet<int>();
        internal static void Clear() { axes.Clear(); pressed.Clear(); mouse.Clear(); }
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void PressKey(KeyCode key) => pressed[key] = Time.frameCount + 1;
        public static void SetMouseButton(int button, bool down) { if (down) mouse.Add(button); else mouse.Remove(button); }
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        /// <summary>
        /// Gives the same value as GetAxis; in Unity GetAxis applies the smoothing set for the axis
        /// while GetAxisRaw does not.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static bool GetKeyDown(KeyCode key) => pressed.TryGetValue(key, out var f) && f == Time.frameCount;
        public static bool GetMouseButton(int button) => mouse.Contains(button);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
    /// <summary>Holds its named groups.</summary>
    public class AudioMixer : Object
    {
        readonly AudioMixerGroup[] groups;
        public AudioMixer(params string[] groupNames) { groups = groupNames.Select(n => new AudioMixerGroup { name = n }).ToArray(); }
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => groups.Where(g => g.name.Contains(subPath)).ToArray();
    }
}
