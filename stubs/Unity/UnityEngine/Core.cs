// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, MonoBehaviour, yield instructions).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Instantiate(original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Instantiate(original, position, rotation);
        public static void Destroy(Object obj) { if (obj != null) Host.toDestroy.Add(obj); }
        /// <summary>
        /// This marks the root of the whole hierarchy, so calling it on a child also keeps its
        /// root; Unity acts only on root objects and warns for any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).transform.Root().gameObject.kept = true;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Host.coroutines) if (c.owner == this && c.routine == routine) c.done = true; }
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.Time + time));
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.mb == this && i.name == methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool kept, prefab;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            prefab = Host.prefabMode;
            // Every object gets a RectTransform here, whereas new GameObject() in Unity has a
            // plain Transform.
            transform = new RectTransform { gameObject = this };
            comps.Add(transform);
            if (!prefab) Host.objects.Add(this);
        }

        /// <summary>
        /// No OnEnable or OnDisable message is sent here, although Unity sends them when activation
        /// changes.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Host.WakeAll();
            else foreach (Coroutine c in Host.coroutines) if (!c.owner.gameObject.activeInHierarchy) c.done = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T t) return t;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)Attach((T)Activator.CreateInstance(typeof(T), true));

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            comps.Add(c);
            // While a scene or an Instantiate is being built (Host.depth above 0), Awake waits for
            // the build to end, whereas Unity's AddComponent calls Awake before returning on an
            // active object.
            if (c is MonoBehaviour mb && !prefab)
            {
                Host.behaviours.Add(mb);
                Host.WakeAll();
            }
            return c;
        }

        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.Find(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform parent { get => parentT; set => SetParent(value); }

        public void SetParent(Transform p)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
            localScale = p == null ? scale : Div(scale, p.lossyScale);
        }

        internal Transform Root() => parentT == null ? this : parentT.Root();
        Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition) + parentT.position;
            set => localPosition = parentT == null ? value : Div(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 right => rotation * Vector3.right;

        [Obsolete("warning use Transform.Rotate instead.")]
        public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// The value is read and written straight through the x and y of localPosition, with none
        /// of the anchor and pivot handling that Unity applies.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 sizeDelta { get; set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal long frame;
        internal float until;
        internal bool done;

        /// <summary>
        /// WaitForSeconds counts Host.Time, which moves exactly 1/30 s per frame, rather than
        /// Unity's scaled real time; WaitForEndOfFrame is resumed by Host.Frame, not here.
        /// </summary>
        internal bool Ready() => wait switch
        {
            Coroutine c => c.done,
            AsyncOperation a => a.isDone,
            CustomYieldInstruction y => !y.keepWaiting,
            WaitForSeconds _ => Host.Time >= until - 1e-4f,
            WaitForEndOfFrame _ => false,
            _ => Host.frame > frame,
        };

        internal void Step()
        {
            while (true)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Host.Report(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                wait = top.Current;
                if (wait is IEnumerator inner && !(wait is CustomYieldInstruction)) { stack.Push(inner); continue; }
                frame = Host.frame;
                if (wait is WaitForSeconds w) until = Host.Time + w.seconds;
                return;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspectorAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
