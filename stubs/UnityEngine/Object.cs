// Stand-in of the Unity engine (not Unity): objects, components, cloning, messages and coroutines, only
// as far as the game's scripts use them. A script's exception is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string ownName;

        public virtual string name
        {
            get { return ownName; }
            set { ownName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object o)
        {
            return o is Object other ? this == other : o == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns the bare name here, whereas Unity's Object.ToString adds the type in
        /// parentheses, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, position, rotation);
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, position, rotation);
        }

        /// <summary>Takes effect at the end of the frame; a GameObject goes with its children.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.toDestroy.Add(obj);
            }
        }

        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // An original that is neither a GameObject nor a Component, such as a
            // PhysicsMaterial2D, fails this cast and throws InvalidCastException here, while Unity
            // clones any Object.
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            foreach (var pair in map)
            {
                if (pair.Key is MonoBehaviour script)
                {
                    CopyFields(script, (MonoBehaviour)pair.Value, map);
                }
            }
            Engine.all.AddRange(map.Values.OfType<GameObject>());
            if (!Engine.loading && copy.activeInHierarchy)
            {
                Engine.Wake(copy);
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            foreach (Component part in source.components)
            {
                Component made = part is MonoBehaviour
                    ? (Component)Activator.CreateInstance(part.GetType(), true)
                    : part.CopyState();
                made.gameObject = copy;
                if (part is Transform t)
                {
                    copy.transform = (Transform)made;
                    copy.transform.children = new List<Transform>();
                    copy.transform.parentTransform = null;
                }
                else if (part is Behaviour b)
                {
                    ((Behaviour)made).enabled = b.enabled;
                }
                copy.components.Add(made);
                map[part] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>Public and [SerializeField] fields; references into the clone point at the clone.</summary>
        static void CopyFields(MonoBehaviour from, MonoBehaviour to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields marked [NonSerialized] are copied too, unlike Unity, which
                    // leaves them at their initial values in a clone; and a field holding a List
                    // or another class that is not an Object ends up shared by both copies, while
                    // Unity's serialization gives the clone its own copy.
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(to, Remap(field.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array && !(value is string))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored in this stub, so AddComponent never adds the required component,
        /// while Unity adds it along with the script.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        public Transform transform { get; internal set; }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            if (register)
            {
                transform = new Transform();
                transform.gameObject = this;
                components.Add(transform);
                Engine.all.Add(this);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    if (!t.gameObject.activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Active in the hierarchy, as the old API's getter is.</summary>
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        internal bool InScene
        {
            get { return !destroyed && !transform.root.gameObject.prefab; }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            bool before = activeInHierarchy;
            List<MonoBehaviour> scripts = InScene && before ? GetComponentsInChildren<MonoBehaviour>() : null;
            activeSelf = value;
            if (!InScene || Engine.loading)
            {
                return;
            }
            if (!before && activeInHierarchy)
            {
                Engine.Wake(this);
            }
            else if (before && !activeInHierarchy)
            {
                Engine.coroutines.RemoveAll(c => scripts.Contains(c.owner));
                foreach (MonoBehaviour script in scripts)
                {
                    if (script.enabled)
                    {
                        script.Message("OnDisable");
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var part = (Component)Activator.CreateInstance(type, true);
            part.gameObject = this;
            if (part is RectTransform rect)
            {
                rect.localPosition = transform.localPosition;
                rect.localScale = transform.localScale;
                rect.parentTransform = transform.parentTransform;
                rect.parentTransform?.children.Insert(rect.parentTransform.children.IndexOf(transform), rect);
                rect.parentTransform?.children.Remove(transform);
                rect.children = transform.children;
                rect.children.ForEach(c => c.parentTransform = rect);
                components.Remove(transform);
                transform = rect;
            }
            components.Add(part);
            if (part is MonoBehaviour script && InScene && !Engine.loading && activeInHierarchy)
            {
                Engine.Wake(new[] { script });
            }
            return part;
        }

        public T GetComponent<T>()
        {
            foreach (Component part in components)
            {
                if (part is T found && !part.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(p => !p.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        internal List<T> GetComponentsInChildren<T>()
        {
            var found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found;
        }

        /// <summary>Calls the method, public or private, on each script of this object while it is active.</summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            // A method that no script of the object has is skipped without a word here, unlike
            // Unity's default SendMessageOptions.RequireReceiver, which logs an error.
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                script.Message(methodName, value);
            }
        }

        /// <summary>No argument: a method that takes one is not called.</summary>
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, MonoBehaviour.none);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that was never defined gives null in this stub, unlike Unity, which throws a
            // UnityException for an undefined tag.
            return Engine.Scene().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public void SendMessage(string methodName, object value)
        {
            gameObject.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName)
        {
            gameObject.SendMessage(methodName);
        }

        /// <summary>An engine component copies its state into a clone.</summary>
        internal virtual Component CopyState()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal MethodInfo Method(string methodName)
        {
            Type type = GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == methodName && m.GetParameters().Length <= 1)
                        .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                }
                methods[(type, methodName)] = method;
            }
            return method;
        }

        internal static readonly object none = new object();

        internal void Message(string methodName, object value = null)
        {
            MethodInfo method = Method(methodName);
            if (method == null || destroyed)
            {
                return;
            }
            if (value == none && method.GetParameters().Length == 1)
            {
                Debug.LogError(methodName + " needs an argument");
                return;
            }
            object result;
            try
            {
                result = method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return;
            }
            if (result is IEnumerator routine)
            {
                StartCoroutine(routine);
            }
        }

        /// <summary>
        /// Starts even when the object is inactive, where Unity logs an error and does not start
        /// the coroutine.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine, frame = Engine.frameCount };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Method(methodName).Invoke(this, null));
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.coroutines.RemoveAll(c => routine != null && c.routine == routine);
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            Engine.coroutines.Remove(coroutine);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waiting;
        internal float waited;
        internal int frame;
        internal bool done;

        /// <summary>Runs to the next yield; false once finished.</summary>
        internal bool Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                Engine.coroutines.Remove(this);
                return false;
            }
            waiting = routine.Current;
            waited = 0;
            return true;
        }

        internal bool Ready()
        {
            switch (waiting)
            {
                case WaitForSeconds wait:
                    waited += Time.deltaTime;
                    return waited >= wait.seconds - 1e-4f;
                case WWW www:
                    return www.Finish();
                case Coroutine other:
                    return other.done;
                default:
                    return true;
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
}
