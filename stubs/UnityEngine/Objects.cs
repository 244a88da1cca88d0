// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour
// and MonoBehaviour, with Unity's call order (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
// OnDestroy) run by EngineLoop, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string _name = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static void Destroy(Object obj, float t = 0f) { EngineLoop.ScheduleDestroy(obj, t); }

        public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which keeps the object alive when a new scene
        /// is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Prefabs.Instantiate(source, parent);
            return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.SceneRoots().SelectMany(r => r.GetComponentsInChildren<T>(false)).ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activeSelfValue = true;
        /// <summary>A prefab asset from Resources: never in the scene, never awake.</summary>
        internal string prefabPath;
        internal bool isAsset;

        public Transform transform { get; private set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!asset) EngineLoop.AddRoot(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue || destroyed) return false;
                return transform.parent == null ? !isAsset && EngineLoop.IsRoot(this) : transform.parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            EngineLoop.ActivationChanged(this, was);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }

        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (go.destroyed || (!includeInactive && !go.activeSelfValue)) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, found, includeInactive);
        }

        /// <summary>Calls the method on every component of this object that has it, as Unity does.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && EngineLoop.Call(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Finds an active object by name, or by a path of names from a root object.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in EngineLoop.SceneRoots())
            {
                if (!root.activeSelfValue) continue;
                if (parts.Length > 1 || name.StartsWith("/"))
                {
                    if (root.name != parts[0]) continue;
                    Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else
                {
                    GameObject hit = FindByName(root, name);
                    if (hit != null) return hit;
                }
            }
            return null;
        }

        static GameObject FindByName(GameObject go, string name)
        {
            if (!go.activeSelfValue || go.destroyed) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                GameObject hit = FindByName(child.gameObject, name);
                if (hit != null) return hit;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.SendMessage(methodName, value, options);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        /// <summary>
        /// localEulerAngles is stored apart from localRotation in this stub, so setting one leaves
        /// the other unchanged, and Rotate only adds to the angles; in Unity both are views of one
        /// rotation, and Rotate turns it.
        /// </summary>
        public Vector3 localEulerAngles { get; set; }
        public void Rotate(float x, float y, float z) { localEulerAngles += new Vector3(x, y, z); }
        public Vector3 position
        {
            // Only the parents' positions are added in this stub; their rotation and scale are not
            // applied, unlike Unity. With a parent at (10, 0, 0) that has a scale of 2 and a local
            // position of (1, 0, 0), this gives (11, 0, 0) where Unity gives (12, 0, 0).
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        public Transform parent { get { return parentValue; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform root { get { return parentValue == null ? this : parentValue.root; } }

        /// <summary>
        /// worldPositionStays is ignored in this stub: localPosition is always kept, so the world
        /// position moves with the new parent, unlike Unity, which by default changes the local
        /// position so that the world position stays.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == parentValue) return;
            bool was = gameObject.activeInHierarchy;
            if (parentValue != null) parentValue.children.Remove(this);
            else EngineLoop.RemoveRoot(gameObject);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.isAsset) EngineLoop.AddRoot(gameObject);
            EngineLoop.ActivationChanged(gameObject, was);
        }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// A root object always reports 0 in this stub, and SetSiblingIndex does nothing on it,
        /// unlike Unity, where scene roots have their own order, which can be read and changed.
        /// </summary>
        public int GetSiblingIndex() { return parentValue == null ? 0 : parentValue.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parentValue == null) return;
            parentValue.children.Remove(this);
            parentValue.children.Insert(Math.Max(0, Math.Min(index, parentValue.children.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>Finds a child by name, or a descendant by a path of names such as "a/b".</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (value == enabledValue) return;
                enabledValue = value;
                EngineLoop.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = EngineLoop.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName).ToList()) c.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.Where(c => c.Runs(routine)).ToList()) c.Stop();
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList()) c.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            // Runs as a coroutine in this stub, so StopCoroutine or StopAllCoroutines also cancels
            // a pending Invoke, unlike Unity, where Invoke is not a coroutine and only
            // CancelInvoke stops it.
            StartCoroutine(InvokeLater(methodName, time));
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            EngineLoop.Call(this, methodName, null);
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> doneCheck = () => true;
        public bool isDone { get { return doneCheck(); } }
    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits on.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        internal void Stop()
        {
            finished = true;
            owner.coroutines.Remove(this);
        }

        /// <summary>True when what the coroutine waits on lets it go on in this phase of the frame.</summary>
        internal bool Ready(bool endOfFrame)
        {
            switch (waitingOn)
            {
                case null: return !endOfFrame;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= resumeAt;
                case Coroutine c: return !endOfFrame && c.finished;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                case CustomYieldInstruction cy: return !endOfFrame && !cy.keepWaiting;
                default: return !endOfFrame;
            }
        }

        /// <summary>Runs the coroutine up to its next yield.</summary>
        internal void Step()
        {
            while (!finished && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (finished) return;
                if (!more)
                {
                    stack.Pop();
                    waitingOn = null;
                    continue;
                }
                object value = top.Current;
                if (value is IEnumerator nested && !(value is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waitingOn = value;
                if (value is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
            if (stack.Count == 0) Stop();
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        /// <summary>
        /// The constructor that takes three types in Unity is absent in this stub, and AddComponent
        /// only reads m_Type0 and m_Type1.
        /// </summary>
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
