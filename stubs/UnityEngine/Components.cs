// Stand-in of the Unity engine (not Unity): components that only record what the scripts do, for the
// host to read, and animators that fire the events of the clips the host gives them. Nothing is
// drawn, played or animated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank placeholder: a name and a size in world units.</summary>
    public class Sprite : Object
    {
        public Vector2 size;

        public Sprite(string name, float width = 1f, float height = 1f)
        {
            this.name = name;
            size = new Vector2(width, height);
        }
    }

    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>The sprite's size times the scale, about the object's position.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 size = sprite != null ? sprite.size : Vector2.zero;
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y)));
            }
        }
    }

    public enum AnimatorUpdateMode
    {
        Normal,
        UnscaledTime
    }

    /// <summary>A clip the host gives an animator: its length, whether it loops, and its events (at a time, the method sent to the animator's object).</summary>
    public class AnimationClip : Object
    {
        public readonly float length;
        public readonly bool loop;
        public readonly (float time, string method)[] events;

        public AnimationClip(float length, bool loop, params (float time, string method)[] events)
        {
            this.length = length;
            this.loop = loop;
            this.events = events;
        }
    }

    /// <summary>
    /// Records the parameters and the last state played, and runs the host's clips, keyed by the name a
    /// script starts them with: a state played (not restarted while it runs), a trigger, a bool set true (it runs while true), or
    /// "parameter=value" for an int (a new value ends the parameter's other clips). The entry clip runs
    /// from the start.
    /// </summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state;
        public int plays;
        public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public string entry;
        public AnimatorUpdateMode updateMode;
        Dictionary<string, float[]> running = new Dictionary<string, float[]>();
        bool entered;

        /// <summary>Starts the state's clip unless it is running already.</summary>
        public void Play(string stateName)
        {
            state = stateName;
            plays++;
            if (!running.ContainsKey(stateName))
            {
                Begin(stateName);
            }
        }

        public void SetInteger(string name, int value) { Set(name, value, name + "=" + value); }
        public void SetBool(string name, bool value) { Set(name, value, value ? name : null); }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            Begin(name);
        }

        void Set(string name, object value, string key)
        {
            if (parameters.TryGetValue(name, out object old) && old.Equals(value))
            {
                return;
            }
            parameters[name] = value;
            foreach (string other in running.Keys.Where(k => k == name || k.StartsWith(name + "=")).ToList())
            {
                running.Remove(other);
            }
            Begin(key);
        }

        void Begin(string key)
        {
            if (key != null && clips.ContainsKey(key))
            {
                running[key] = new[] { -1f };
            }
        }

        /// <summary>Moves the running clips on by a frame, sending the events they pass.</summary>
        internal void Advance()
        {
            if (!entered)
            {
                entered = true;
                Begin(entry);
            }
            float dt = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            foreach (KeyValuePair<string, float[]> clipTime in running.ToList())
            {
                if (!running.TryGetValue(clipTime.Key, out float[] still) || still != clipTime.Value)
                {
                    continue;
                }
                AnimationClip clip = clips[clipTime.Key];
                float from = clipTime.Value[0], to = Math.Max(from, 0) + dt;
                while (true)
                {
                    foreach ((float time, string method) in clip.events.Where(e => e.time > from && e.time <= Math.Min(to, clip.length)))
                    {
                        gameObject.SendMessage(method);
                        if (!running.TryGetValue(clipTime.Key, out float[] now) || now != clipTime.Value)
                        {
                            goto next;
                        }
                    }
                    if (to < clip.length)
                    {
                        clipTime.Value[0] = to;
                        break;
                    }
                    if (!clip.loop)
                    {
                        running.Remove(clipTime.Key);
                        break;
                    }
                    from = -1;
                    to -= clip.length;
                }
                next:;
            }
        }

        internal override Component CopyState()
        {
            var copy = (Animator)base.CopyState();
            copy.parameters = new Dictionary<string, object>(parameters);
            copy.running = new Dictionary<string, float[]>();
            copy.entered = false;
            return copy;
        }
    }

    /// <summary>Counts its plays; it is playing from Play until Stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public int plays;

        public void Play()
        {
            isPlaying = true;
            plays++;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>Plays on creation and when its object becomes active, for its duration of scaled time.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public Color startColor = Color.white;
        float playedAt = Time.time;

        public bool isPlaying
        {
            get { return Time.time - playedAt < duration; }
        }

        public void Play()
        {
            playedAt = Time.time;
        }

        public bool IsAlive(bool withChildren = true)
        {
            return isPlaying || (withChildren && gameObject.GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.isPlaying));
        }

        internal override Component CopyState()
        {
            var copy = (ParticleSystem)base.CopyState();
            copy.playedAt = Time.time;
            return copy;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 1.6f;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Engine.Scene().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }
    }
}
