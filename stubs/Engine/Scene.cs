// Stand-in for the Unity player loop: the scene's objects, frames, coroutines and end-of-frame destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;

        internal static void Clear()
        {
            roots.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            frame = 0;
        }

        /// <summary>Every object of the scene, parents before children.</summary>
        internal static List<GameObject> All()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (Transform t in roots.ToArray())
                Collect(t, list);
            return list;
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.children)
                Collect(c, list);
        }

        /// <summary>Calls a message method (Awake, Start, Update, ...) that the behaviour declares; an exception is logged.</summary>
        internal static void Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return;
            try
            {
                m.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour))
                return;
            // Awake runs even when the object is inactive, unlike Unity, which waits until the
            // object first becomes active.
            Call(c, "Awake");
            if (c.gameObject.activeInHierarchy)
                Call(c, "OnEnable");
        }

        /// <summary>Copies the object with its children and components into the scene, as Instantiate does.</summary>
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject go = Clone(original);
            go.transform.SetParent(parent);
            List<GameObject> made = new List<GameObject>();
            Collect(go.transform, made);
            foreach (GameObject o in made)
                foreach (Component c in o.components.ToArray())
                    Wake(c);
            return go;
        }

        static GameObject Clone(GameObject src)
        {
            GameObject go = new GameObject(src.name, false);
            go.inScene = true;
            go.SetActive(src.activeSelf);
            go.tag = src.tag;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.eulerAngles = src.transform.eulerAngles;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                // Like Unity's serialization: public fields are copied, the rest starts anew.
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                // Reference fields are shared with the original, except a List<EventDelegate>,
                // which gets a new list; Unity deep-copies serialized lists and arrays and also
                // copies private fields marked SerializeField, which this copy leaves at their
                // defaults.
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object v = f.GetValue(c);
                    if (v is List<EventDelegate>)
                        v = new List<EventDelegate>((List<EventDelegate>)v);
                    f.SetValue(n, v);
                }
                n.gameObject = go;
                go.components.Add(n);
            }
            foreach (Transform child in src.transform.children)
                if (!child.gameObject.destroyed)
                    Clone(child.gameObject).transform.SetParent(go.transform);
            return go;
        }

        /// <summary>
        /// One frame: Start before the first Update, Update on active enabled behaviours, then
        /// coroutines, then tweens; the objects destroyed in the frame go at its end.
        /// </summary>
        internal static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds;
            Time.time += seconds;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in All())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
                            behaviours.Add((MonoBehaviour)c);
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && !b.Dead)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
                if (!b.Dead && b.enabled && b.gameObject.activeInHierarchy)
                    Call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready)
                    c.Step();
            coroutines.RemoveAll(c => c.done);
            DOTween.Tick(seconds);
            Input.pressed.Clear();
            foreach (GameObject go in pendingDestroy.ToArray())
            {
                List<GameObject> gone = new List<GameObject>();
                Collect(go.transform, gone);
                // Neither OnDisable nor OnDestroy is called for the objects that go, unlike Unity,
                // which calls both.
                foreach (GameObject o in gone)
                    o.destroyed = true;
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                roots.Remove(go.transform);
            }
            pendingDestroy.Clear();
        }
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        readonly MonoBehaviour owner;
        internal bool done;
        object wait;
        int resumeFrame;
        float resumeTime;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner)
        {
            this.routine = routine;
            this.owner = owner;
        }

        /// <summary>Runs the routine to its next yield.</summary>
        internal void Step()
        {
            try
            {
                // A routine only stops when its owner is destroyed, unlike Unity, which also stops
                // a behaviour's coroutines when its object is deactivated.
                if (owner.Dead || !routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogError(e);
                return;
            }
            wait = routine.Current;
            resumeFrame = Scene.frame + 1;
            if (wait is WaitForSeconds)
                resumeTime = Time.time + ((WaitForSeconds)wait).seconds;
        }

        internal bool Ready
        {
            get
            {
                if (wait is WWW)
                    return ((WWW)wait).isDone;
                if (wait is Coroutine)
                    return ((Coroutine)wait).done;
                if (wait is WaitForSeconds)
                    return Time.time >= resumeTime;
                return Scene.frame >= resumeFrame;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
