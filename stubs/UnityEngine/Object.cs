// Stand-in for the Unity engine (not Unity's code): objects, components, the life cycle and messages.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { DontRequireReceiver }

    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            return original.Clone(parent);
        }

        public static void DestroyImmediate(GameObject obj)
        {
            obj.Destroy();
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.Objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                Engine.Enable(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Components on inactive children are included too; Unity's GetComponentsInChildren
            // without includeInactive skips inactive objects.
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
            {
                Wake();
            }
            else if (was && !value)
            {
                // Deactivating calls no OnDisable here, which Unity calls on each enabled
                // behaviour; only the coroutines of objects now inactive are dropped.
                Engine.StopDeadRoutines();
            }
        }

        void Wake()
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Enable(behaviour);
            }
            foreach (var child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Wake();
                }
            }
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Send(methodName, true, value);
        }

        internal void Send(string methodName, bool hasArg, object arg)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Call(behaviour, methodName, hasArg, arg);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }

        internal void Destroy()
        {
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.Destroy();
            }
            // Only OnDestroy is sent; Unity calls OnDisable first on each enabled behaviour.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.awakeCalled)
                {
                    Engine.Call(behaviour, "OnDestroy");
                }
            }
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            transform.SetParent(null, false);
            Engine.Objects.Remove(this);
            Engine.StopDeadRoutines();
        }

        /// <summary>
        /// A deep copy: every object of the tree with all its components and field values, where a
        /// field that points into the copied tree points into the copy.
        /// </summary>
        internal GameObject Clone(Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(map);
            copy.name = name + "(Clone)";
            foreach (var component in map.Values.OfType<Component>())
            {
                for (var type = component.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(Engine.Members | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object target && map.TryGetValue(target, out var mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            copy.transform.SetParent(parent, false);
            if (copy.activeInHierarchy)
            {
                copy.Wake();
            }
            return copy;
        }

        GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (var component in components.Where(c => !(c is Transform)))
            {
                var clone = (Component)component.Copy();
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awakeCalled = behaviour.startCalled = false;
                }
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in transform.children)
            {
                child.gameObject.CopyTree(map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObject.Send(methodName, false, null);
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                bool was = _enabled;
                _enabled = value;
                // Turning a behaviour off calls no OnDisable here, unlike Unity.
                if (!was && value && this is MonoBehaviour behaviour && behaviour.awakeCalled && gameObject.activeInHierarchy)
                {
                    Engine.Call(behaviour, "OnEnable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awakeCalled, startCalled;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }
    }
}
