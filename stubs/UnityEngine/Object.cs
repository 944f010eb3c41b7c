// Stand-in of the Unity engine: objects, GameObjects, components and behaviours. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Object lifetime, GameObjects, components and behaviours for the test host: an object counts
    /// as null once destroyed, a GameObject's first component is always its Transform, and adding a
    /// MonoBehaviour registers it with Host and wakes it at once if its object is active in the
    /// hierarchy.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && !this;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            if (obj) Host.toDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Host.Clone(original, null, position, rotation);

        public static T FindObjectOfType<T>() where T : Object =>
            Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        internal bool active = true;
        public int layer;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            // Only a RectTransform in the type list has an effect here; other listed types are not
            // added, unlike Unity, which adds every listed component.
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Host.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy =>
            active && !destroyed && (transform.parent is null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active != value) Host.ChangeActivation(this, () => active = value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Host.FillNulls(c, 0);
            Attach(c);
            if (c is MonoBehaviour b)
            {
                Host.behaviours.Add(b);
                if (activeInHierarchy) Host.Wake(b);
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// Matches the whole name only; Unity's GameObject.Find also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour b && go.activeInHierarchy && b.awoken)
                {
                    Host.Call(b, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine not started: the game object '" + name + "' is inactive.");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(co);
            Host.Advance(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines() => Host.Halt(this, false);

        public void Invoke(string methodName, float time) =>
            Host.invokes.Add(new Host.Pending { owner = this, method = methodName, at = Time.time + time, frame = Host.frame });

        /// <summary>
        /// Writes to standard output, where Unity's print goes to the Unity log.
        /// </summary>
        public static void print(object message) => Console.WriteLine(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            Host.FillNulls(o, 0);
            o.name = "";
            return o;
        }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class Header : Attribute
    {
        public Header(string header) { }
    }

    public class Tooltip : Attribute
    {
        public Tooltip(string tooltip) { }
    }

    public class CreateAssetMenu : Attribute
    {
        public string fileName, menuName;
    }
}
