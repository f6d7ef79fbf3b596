// Stand-in for the Unity engine: objects, components and the transform hierarchy, only as the game calls them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            // In Unity this overload keeps the original's position and rotation; here the clone
            // goes to the origin with no rotation and no parent.
            return Instantiate(original, new Vector3(0, 0), Quaternion.identity, null);
        }

        /// <summary>
        /// Clones a GameObject, its components' field values and its children; the clone wakes at once.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // Only a GameObject original is handled here, while Unity also accepts a component and
            // clones its object.
            GameObject source = original as GameObject;
            GameObject clone = source.Clone(parent);
            clone.name = source.name + "(Clone)";
            clone.transform.rotation = rotation;
            clone.transform.position = position;
            foreach (GameObject go in clone.Subtree())
            {
                go.Wake();
            }
            return clone as T;
        }

        /// <summary>
        /// A component goes at once and its coroutines stop; an object and its children leave at the
        /// end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component component)
            {
                // Unity removes a destroyed component only after the current Update loop; here
                // GetComponent stops finding it at once.
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                Engine.StopDeadCoroutines();
            }
            else if (obj is GameObject go)
            {
                Engine.destroyQueue.Add(go);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.Root().keepOnLoad = true;
        }

        /// <summary>
        /// The components of type T on every active object.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        internal readonly List<Component> components = new List<Component>();
        // Set once the object's scene has begun: from then on activation wakes it at once.
        internal bool live;
        internal bool keepOnLoad;
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives a plain Transform to
            // objects outside UI.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (live && activeInHierarchy && c is MonoBehaviour m)
            {
                m.Enable();
            }
            return c;
        }

        /// <summary>
        /// Deactivating stops the coroutines of the object and its children; activating calls
        /// Awake (the first time) and OnEnable on every object that becomes active.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            if (!value)
            {
                Engine.StopDeadCoroutines();
            }
            else if (live)
            {
                foreach (GameObject go in Subtree())
                {
                    go.Wake();
                }
            }
        }

        /// <summary>
        /// Finds an active object by name; "A/B" finds B whose parent is named A.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in Engine.objects)
            {
                Transform t = go.transform;
                int i = path.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == path[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0 && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal GameObject Root() => transform.parent == null ? this : transform.parent.gameObject.Root();

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject go in child.gameObject.Subtree())
                {
                    yield return go;
                }
            }
        }

        internal void Wake()
        {
            live = true;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
                {
                    m.Enable();
                }
            }
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            ((RectTransform)copy.transform).sizeDelta = ((RectTransform)transform).sizeDelta;
            foreach (Component c in components.Skip(1))
            {
                copy.components.Add(c.CloneTo(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool destroyed;

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CloneTo(GameObject go)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = go;
            return c;
        }
    }

    /// <summary>
    /// Position is the parent's position plus localPosition; rotation is about z only.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            // Only the link changes: localPosition is kept, so the world position moves, unlike
            // Unity's parent setter, which keeps the world position.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Unity would also apply the parents' rotation and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Rotate(float x, float y, float z)
        {
            // The x and y arguments are ignored, unlike Unity.
            rotation = Quaternion.Euler(0, 0, rotation.eulerAngles.z + z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>
    /// A box trigger: the RectTransform's sizeDelta around its position.
    /// </summary>
    public class Collider2D : Component
    {
    }
}
