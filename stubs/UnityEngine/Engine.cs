// Stand-in of the Unity engine (not Unity): the frame loop, scene loading and the host side that the
// example and the tests drive (scenes, frames, keys, prefabs, the platform, the Android activity).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static bool loading;
        internal static int frameCount;
        internal static int? sceneToLoad;

        internal static List<GameObject> Scene()
        {
            return all.Where(g => g.InScene).ToList();
        }

        internal static List<MonoBehaviour> Scripts()
        {
            return Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
        }

        /// <summary>Particle systems play, and scripts get Awake once, then OnEnable, on objects that became active.</summary>
        internal static void Wake(GameObject root)
        {
            foreach (ParticleSystem particles in root.GetComponentsInChildren<ParticleSystem>().Where(p => p.gameObject.activeInHierarchy))
            {
                particles.Play();
            }
            Wake(root.GetComponentsInChildren<MonoBehaviour>().Where(s => s.gameObject.activeInHierarchy).ToList());
        }

        internal static void Wake(IEnumerable<MonoBehaviour> scripts)
        {
            foreach (MonoBehaviour script in scripts)
            {
                if (!script.awoken)
                {
                    script.awoken = true;
                    script.Message("Awake");
                }
                if (script.enabled && !script.destroyed && script.gameObject.activeInHierarchy)
                {
                    script.Message("OnEnable");
                }
            }
        }

        /// <summary>Start for active scripts not started yet; answers the active scripts.</summary>
        internal static List<MonoBehaviour> StartScripts()
        {
            List<MonoBehaviour> scripts = Scripts();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started && s.enabled))
            {
                script.started = true;
                script.Message("Start");
            }
            return scripts;
        }

        static void Each(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour script in scripts)
            {
                if (script.enabled && !script.destroyed && script.gameObject.activeInHierarchy)
                {
                    script.Message(message);
                }
            }
        }

        internal static void Frame()
        {
            frameCount++;
            Input.Advance();
            List<MonoBehaviour> scripts = StartScripts();
            // FixedUpdate and a single physics step run once per frame while time runs, the step
            // being fixedDeltaTime times timeScale; Unity instead runs as many fixed steps of
            // fixedDeltaTime as the elapsed time calls for, which may be none or several in one
            // frame.
            if (Time.timeScale > 0)
            {
                Each(scripts, "FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime * Time.timeScale);
            }
            Each(scripts, "Update");
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.frame != frameCount && coroutines.Contains(coroutine) && coroutine.Ready())
                {
                    coroutine.Step();
                }
            }
            foreach (Animator animator in Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animator>()).ToList())
            {
                if (animator.enabled && !animator.destroyed && animator.gameObject.activeInHierarchy)
                {
                    animator.Advance();
                }
            }
            Each(scripts, "LateUpdate");
            Time.time += Time.deltaTime;
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                List<Object> batch = toDestroy.ToList();
                toDestroy.Clear();
                foreach (Object obj in batch)
                {
                    // Destroyed objects and components are dropped without any OnDisable or
                    // OnDestroy message to their scripts, unlike Unity, which sends both to an
                    // awoken script before destroying it.
                    if (obj is GameObject go)
                    {
                        go.transform.parent?.children.Remove(go.transform);
                        Remove(go);
                    }
                    else if (obj is Component part)
                    {
                        part.destroyed = true;
                        part.gameObject.components.Remove(part);
                    }
                }
            }
            coroutines.RemoveAll(c => c.owner.destroyed);
            if (sceneToLoad.HasValue)
            {
                int index = sceneToLoad.Value;
                sceneToLoad = null;
                Load(index);
            }
        }

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            foreach (Component part in go.components)
            {
                part.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                Remove(child.gameObject);
            }
            all.Remove(go);
        }

        internal static void Load(int index)
        {
            // Scripts of the old scene likewise get no OnDisable or OnDestroy here, while Unity
            // sends both when it unloads a scene.
            foreach (GameObject go in Scene())
            {
                Remove(go);
            }
            coroutines.Clear();
            toDestroy.Clear();
            Physics2D.contacts.Clear();
            Application.loadedLevel = index;
            loading = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject root in Scene().Where(g => g.transform.parent == null && g.activeSelf))
            {
                Wake(root);
            }
        }
    }

    /// <summary>What the example and the tests do in Unity's place.</summary>
    public static class Host
    {
        /// <summary>Adds a scene in build order: its index is the number of scenes added before.</summary>
        public static void AddScene(string name, Action build)
        {
            Engine.scenes.Add((name, build));
        }

        public static void LoadScene(string name)
        {
            Engine.Load(Engine.scenes.FindIndex(s => s.name == name));
        }

        public static void Frame()
        {
            Engine.Frame();
        }

        /// <summary>Runs frames for the given unscaled seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++)
            {
                Engine.Frame();
            }
        }

        /// <summary>Runs frames until the condition holds or the seconds run out; answers the condition.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            for (int i = 0; i < seconds / Time.fixedDeltaTime && !condition(); i++)
            {
                Engine.Frame();
            }
            return condition();
        }

        /// <summary>The key reads as pressed in the next frame.</summary>
        public static void Press(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        /// <summary>A new object kept out of the scene: it gets no messages, is not found, and survives loads.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { prefab = true };
        }

        /// <summary>A scene object by name, active ones first.</summary>
        public static GameObject Find(string name)
        {
            return Engine.Scene().Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
        }

        public static List<GameObject> Objects()
        {
            return Engine.Scene();
        }

        /// <summary>Sets a field, public or private, as Unity's inspector does.</summary>
        public static void Set(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException(field);
        }

        public static T Get<T>(object target, string field)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    return (T)info.GetValue(target);
                }
            }
            throw new ArgumentException(field);
        }

        /// <summary>Clicks an active button whose image takes touches; answers whether it did.</summary>
        public static bool Click(string name)
        {
            GameObject go = Engine.Scene().FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<UI.Button>() != null);
            Engine.StartScripts();
            UI.Image image = go?.GetComponent<UI.Image>();
            if (go == null || (image != null && !image.raycastTarget))
            {
                return false;
            }
            go.GetComponent<UI.Button>().onClick.Invoke();
            return true;
        }

        public static RuntimePlatform platform
        {
            get { return Application.platform; }
            set { Application.platform = value; }
        }

        public static bool quitRequested
        {
            get { return Application.quitRequested; }
        }

        /// <summary>The Android activity answers this method with the handler.</summary>
        public static void Handle(string method, Func<object[], object> handler)
        {
            AndroidJavaObject.handlers[method] = handler;
        }

        /// <summary>The prefs kept in the file, as Unity keeps them between runs.</summary>
        public static void LoadPrefs(string path)
        {
            PlayerPrefs.Load(path);
        }

        public static void SavePrefs(string path)
        {
            PlayerPrefs.Save(path);
        }

        public static void Seed(int seed)
        {
            Random.InitState(seed);
        }

        /// <summary>A fresh start: no scene objects, prefs or activity handlers; time runs; not Android.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.Scene())
            {
                go.destroyed = true;
            }
            Engine.all.RemoveAll(g => g.destroyed);
            Engine.coroutines.Clear();
            Engine.toDestroy.Clear();
            Engine.sceneToLoad = null;
            Physics2D.contacts.Clear();
            PlayerPrefs.DeleteAll();
            AndroidJavaObject.handlers.Clear();
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.quitRequested = false;
            Time.timeScale = 1;
        }
    }
}
