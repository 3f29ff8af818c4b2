// Stand-in of the Unity engine (not Unity): components that only record what the scripts do, for the
// host to read. Nothing is drawn, played or animated.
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

    /// <summary>Records the parameters and the last state played; the host fires the events.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state;
        public int plays;

        public void Play(string stateName)
        {
            state = stateName;
            plays++;
        }

        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }

        internal override Component CopyState()
        {
            var copy = (Animator)base.CopyState();
            copy.parameters = new Dictionary<string, object>(parameters);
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

    /// <summary>Plays on creation for its duration of scaled time.</summary>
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
