// Stand-in for Unity's built-in components and assets: Animation (plays named clips and fires the
// events a view gives them), Animator, AudioSource (records clip, volume and playing; nothing
// sounds), Camera, Collider, renderers, materials, textures, text and audio assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
        /// <summary>Animation events: a method name on the object's components, fired at the clip's end.</summary>
        public string[] events = new string[0];
    }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
    }

    /// <summary>Plays named clips; a clip's events call their methods when its length has passed.</summary>
    public class Animation : MonoBehaviour, IEnumerable
    {
        public AnimationClip[] clips = new AnimationClip[0];
        public AnimationClip clip { get; set; }
        public string playing;
        float _playTime = -1f;

        public bool isPlaying
        {
            get { return _playTime >= 0f; }
        }

        public AnimationClip GetClip(string name)
        {
            return clips.FirstOrDefault(c => c != null && c.name == name);
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            // Unity returns false when no clip has that name; this stub accepts any name and
            // returns true.
            playing = animation;
            _playTime = 0f;
            return true;
        }

        public void Sample() { }

        public IEnumerator GetEnumerator()
        {
            return clips.Where(c => c != null).Select(c => new AnimationState { clip = c }).ToList().GetEnumerator();
        }

        void Update()
        {
            if (_playTime < 0f)
            {
                return;
            }
            _playTime += Time.deltaTime;
            AnimationClip current = GetClip(playing);
            float length = current == null ? 1f : current.length;
            if (_playTime < length)
            {
                return;
            }
            _playTime = -1f;
            if (current != null)
            {
                foreach (string method in current.events)
                {
                    Fire(gameObject, method);
                }
            }
        }

        internal static void Fire(GameObject target, string method)
        {
            string[] parts = method.Split(':');
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                MethodInfo info = behaviour.GetType().GetMethod(parts[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null)
                {
                    object[] args = info.GetParameters().Length == 0 ? new object[0] : new object[] { parts.Length > 1 ? parts[1] : "" };
                    info.Invoke(behaviour, args);
                }
            }
        }
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            // Triggers are only recorded here; Unity sets a trigger parameter that a transition
            // consumes.
            triggers.Add(name);
        }
    }

    public class AudioClip : Object { }

    /// <summary>A clip that does not loop plays for a second.</summary>
    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        float _playTime;

        public void Play()
        {
            isPlaying = clip != null;
            _playTime = 0f;
        }

        public void Stop() { isPlaying = false; }

        void Update()
        {
            _playTime += Time.deltaTime;
            if (isPlaying && !loop && _playTime >= 1f)
            {
                isPlaying = false;
            }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // Unity returns the first enabled camera tagged MainCamera; this stub returns the
            // first Camera on an active object.
            get { return Object.FindObjectOfType<Camera>(); }
        }

        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize { get; set; } = 1f;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Unlike Unity, this ignores the camera's transform and projection: x 0 on an 800-wide
            // screen maps to 400.
            return new Vector3((position.x + 1f) * Screen.width / 2f, (position.y + 1f) * Screen.height / 2f, position.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Material : Object
    {
        public int renderQueue { get; set; }
        public Shader shader { get; set; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Unity returns null for an unknown shader name; this stub always returns a new one.
            return new Shader { name = name };
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get; set; } = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
}
