// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool Dead { get { return destroyed; } }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.Dead;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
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
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>Marks the object; it goes at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // A component counts as destroyed at once, so it compares equal to null in the same
            // frame, unlike Unity, which waits for the end of the frame; destroying a Transform
            // does nothing here, while Unity refuses it with an error.
            if (obj is Component && !(obj is Transform))
                obj.destroyed = true;
            else if (obj is GameObject)
                Scene.pendingDestroy.Add((GameObject)obj);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Scene.Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; }
        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        /// <summary>A new object at the root of the scene.</summary>
        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            activeSelf = true;
            this.inScene = inScene;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene)
                Scene.roots.Add(transform);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // OnEnable and OnDisable are not called here, unlike Unity, which calls them when the
            // object's active state changes.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            // A missing component is added here rather than giving null, as Unity does, and Awake
            // and OnEnable then run for it.
            return (T)(object)AddComponent(typeof(T));
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (inScene)
                Scene.Wake(c);
            return c;
        }

        /// <summary>Calls the method on every behaviour of the object that has it, as Unity's SendMessage.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A method that no component has is skipped without a word, unlike Unity, which by
            // default logs an error when there is no receiver.
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null)
                    m.Invoke(c, new object[] { value });
            }
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Scene.All())
                if (go.tag == tag && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Scene.All())
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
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

        internal override bool Dead
        {
            get { return destroyed || gameObject.destroyed; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(routine, this);
            Scene.coroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal Vector3 eulerAngles;

        public Transform parent { get; private set; }

        internal Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        /// <summary>World position: the parents' positions and scales applied to localPosition.</summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set { localPosition = parent == null ? value : Vector3.Unscale(value - parent.position, parent.lossyScale); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion(eulerAngles); }
            set { eulerAngles = value.euler; }
        }

        internal void SetParent(Transform p)
        {
            if (parent != null)
                parent.children.Remove(this);
            else
                Scene.roots.Remove(this);
            parent = p;
            if (p != null)
                p.children.Add(this);
            else if (gameObject.inScene)
                Scene.roots.Add(this);
        }

        /// <summary>
        /// Finds the child by an a/b/c path. The scene isn't written, so a child that the code looks
        /// for and that isn't there is made, active, as the scene would have held it.
        /// </summary>
        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = cur.children.Find(t => t.name == part && !t.gameObject.destroyed);
                if (next == null)
                {
                    next = new GameObject(part, gameObject.inScene).transform;
                    next.SetParent(cur);
                }
                cur = next;
            }
            return cur;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
