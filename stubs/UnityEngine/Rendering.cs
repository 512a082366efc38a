// Stand-in for the Unity engine (UnityEngine): sprites, materials, animation and sound with nothing
// drawn or played, the log, the attributes that the scripts carry, and WaitForSeconds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps only the state that the scripts read back: material values by property id, animator
    /// triggers and state time, and mixer parameters. Sounds go to the console log as their clip
    /// names.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Shader
    {
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!Ids.TryGetValue(name, out int id))
            {
                Ids[name] = id = Ids.Count + 1;
            }

            return id;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, float> _values = new Dictionary<int, float>();

        public Material(Material source = null)
        {
            if (source != null)
            {
                name = source.name;
                _values = new Dictionary<int, float>(source._values);
            }
        }

        public void SetInt(int nameID, int value) => _values[nameID] = value;
        public void SetFloat(int nameID, float value) => _values[nameID] = value;
        public float GetFloat(int nameID) => _values.TryGetValue(nameID, out float value) ? value : 0;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
        public bool flipY;
        public Material sharedMaterial;
        [NonSerialized] private Material _material;

        // Each renderer gets its own copy of the shared material on first use, as in Unity.
        public Material material => _material ??= new Material(sharedMaterial);
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    // One state at a time: its normalized time grows from 0 at Play or activation and reaches 1
    // once stateLength seconds have passed.
    public class Animator : Behaviour
    {
        public float stateLength = 0.5f;
        public readonly List<int> triggers = new List<int>();
        [NonSerialized] private float _started;

        private void OnEnable() => _started = Time.time;

        /// <summary>
        /// Shares the counter of Shader.PropertyToID, so both give one name the same id; Unity's
        /// StringToHash is a hash of the string instead.
        /// </summary>
        public static int StringToHash(string name) => Shader.PropertyToID(name);

        /// <summary>
        /// The state name is ignored; only the state clock restarts.
        /// </summary>
        public void Play(string stateName) => _started = Time.time;

        public void SetTrigger(int id) => triggers.Add(id);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = (Time.time - _started) / stateLength };
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public void PlayOneShot(AudioClip clip) => PlayClipAtPoint(clip, transform.position, volume);

        // Unity plays it from an object of its own, so it plays on after the caller is gone.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            if (clip != null)
            {
                Debug.Log("Sound: " + clip.name);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAs : Attribute
    {
        public FormerlySerializedAs(string oldName)
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

        /// <summary>
        /// Always succeeds and stores any name; Unity returns false for a name that is not an
        /// exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            _parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _parameters.TryGetValue(name, out value);
    }
}
