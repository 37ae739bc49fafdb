// Stand-in for the Unity engine: scene objects, components and their lifecycle messages.
// Only the members that the program, its tests and the stand-in player call are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            PlayerLoop.QueueDestroy(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in PlayerLoop.Objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c))
                        return c;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _activeSelf = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            PlayerLoop.Objects.Add(this);
        }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !_activeSelf)
                    return false;
                return transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            return PlayerLoop.Objects.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
        }

        /// <summary>
        /// The active object at a path of names from a root object, such as "Root/Child".
        /// </summary>
        public static GameObject Find(string name)
        {
            // Only root objects are matched against the first name, so a name without a slash
            // never finds a child object; Unity's Find searches the whole hierarchy in that case.
            string[] names = name.Split('/');
            Transform found = PlayerLoop.RootObjects.FirstOrDefault(go => go.name == names[0] && go.activeInHierarchy)?.transform;
            foreach (string childName in names.Skip(1))
                found = found?.children.FirstOrDefault(t => t.name == childName && t.gameObject.activeInHierarchy);
            return found?.gameObject;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type) == null)
                    AddComponent(required.m_Type);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
                PlayerLoop.Activate(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            foreach (GameObject go in transform.Descendants(includeInactive))
                found.AddRange(go.components.OfType<T>());
            return found.ToArray();
        }

        /// <summary>
        /// Activating sends Awake (the first time) and OnEnable to every component that becomes
        /// active in the hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            _activeSelf = value;
            // Deactivating sends no OnDisable here, unlike Unity.
            if (!value)
                return;
            foreach (GameObject go in transform.Descendants(false).ToList())
                go.components.ToList().ForEach(PlayerLoop.Activate);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A plain stored value that ignores the parent, while Unity's position is in world space
        /// and moves with the parent.
        /// </summary>
        public Vector3 position { get; set; }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent)
        {
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        /// <summary>
        /// This object and every object below it, depth first; inactive branches only when asked.
        /// </summary>
        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
                yield break;
            yield return gameObject;
            foreach (Transform child in children.ToList())
            {
                foreach (GameObject go in child.Descendants(includeInactive))
                    yield return go;
            }
        }
    }

    public struct Rect
    {
        public Vector2 size;

        public Rect(float x, float y, float width, float height)
        {
            // x and y are dropped; Unity's Rect keeps them as its position.
            size = new Vector2(width, height);
        }
    }

    /// <summary>
    /// The layout rectangle of a UI element; here a separate component holding its size.
    /// </summary>
    public class RectTransform : Component
    {
        /// <summary>
        /// The size stays at 400 by 300 unless it is set; in Unity it follows the layout and the
        /// parent.
        /// </summary>
        public Rect rect = new Rect(0, 0, 400, 300);
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            // The delay is measured in real time here, whereas Unity's Invoke follows scaled game
            // time.
            PlayerLoop.QueueInvoke(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }
}
