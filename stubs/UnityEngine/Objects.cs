// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour, Camera), its clocks (Time, Screen), Random and Debug. A plain stand-in: it holds
// state and runs the message methods (Awake, Update, OnGUI, OnDisable, OnDestroy) when the host asks.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>Destroys a GameObject with its components, or one component: OnDisable, then OnDestroy.</summary>
        public static void Destroy(Object obj)
        {
            // Destruction happens at once, inside the call, unlike Unity, which defers Destroy
            // until the end of the current frame.
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Component c in go.components.ToArray()) Destroy(c);
                go.destroyed = true;
                GameObject.live.Remove(go);
                return;
            }
            if (obj is Component comp && !comp.destroyed)
            {
                if (comp is Behaviour bh && bh.enabled) MonoBehaviour.Send(comp, "OnDisable");
                MonoBehaviour.Send(comp, "OnDestroy");
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
        }

        // Unity's "fake null": a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf = true;
        public readonly Transform transform;

        public GameObject() : this("GameObject") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            live.Add(this);
        }

        /// <summary>
        /// Parents are ignored, unlike Unity, where an inactive parent also makes its children
        /// inactive in the hierarchy.
        /// </summary>
        public bool activeInHierarchy { get { return activeSelf && !destroyed; } }
        /// <summary>
        /// Only the flag changes, unlike Unity, where deactivating a GameObject also sends
        /// OnDisable to its enabled behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        public GameObject gameObject { get { return this; } }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            // Only Awake is sent, unlike Unity, which also sends OnEnable right after Awake to an
            // enabled behaviour on an active object.
            MonoBehaviour.Send(c, "Awake");
            return c;
        }

        void Attach(Component c) { c.gameObject = this; c.name = name; components.Add(c); }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t) return t;
            return null;
        }

        /// <summary>Host call: every component of every live object, in creation order.</summary>
        public static List<Component> AllComponents()
        {
            var all = new List<Component>();
            foreach (GameObject go in live.ToArray()) all.AddRange(go.components);
            return all;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }
        public T GetComponent<T>() where T : class { return gameObject != null ? gameObject.GetComponent<T>() : null; }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;
        public Vector3 localEulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * p; }
        public Vector3 InverseTransformPoint(Vector3 p) { return Quaternion.Inverse(rotation) * (p - position); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                // Only OnDisable is sent, unlike Unity, which also sends OnEnable when a behaviour
                // is re-enabled.
                if (!value) MonoBehaviour.Send(this, "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls a message method (public or private, no arguments) if the type declares one.</summary>
        internal static void Send(object target, string message)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) { m.Invoke(target, null); return; }
            }
        }

        /// <summary>
        /// Pending calls are keyed by method name, so a second Invoke of the same method replaces
        /// the first, unlike Unity, which keeps both pending.
        /// </summary>
        readonly Dictionary<string, float> _invokes = new Dictionary<string, float>();

        /// <summary>Calls the named method once Time.time has passed the delay (checked each RunUpdate).</summary>
        public void Invoke(string methodName, float time) { _invokes[methodName] = Time.time + time; }
        public void CancelInvoke(string methodName) { _invokes.Remove(methodName); }

        /// <summary>Host call: runs due Invokes, then Update, on every live, enabled behaviour.</summary>
        public static void RunUpdate()
        {
            foreach (Component c in GameObject.AllComponents())
                if (c is MonoBehaviour mb && mb._invokes.Count > 0)
                    foreach (var kv in new List<KeyValuePair<string, float>>(mb._invokes))
                        if (Time.time >= kv.Value) { mb._invokes.Remove(kv.Key); Send(mb, kv.Key); }
            Run("Update");
        }

        /// <summary>Host call: runs OnGUI on every live, enabled behaviour, as one IMGUI frame.</summary>
        public static void RunOnGUI()
        {
            GUI.BeginFrame();
            try { Run("OnGUI"); }
            finally { GUI.EndFrame(); }
        }

        static void Run(string message)
        {
            foreach (Component c in GameObject.AllComponents())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, message);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        /// <summary>
        /// A plain field that stays null until the host sets it, unlike Unity, which looks up the
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main;

        /// <summary>Plain pinhole projection: pixels from the bottom-left, z is the depth along the view.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            float f = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Math.Abs(local.z) < 1e-6f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z);
            return new Vector3(Screen.width * 0.5f + local.x / local.z * f, Screen.height * 0.5f + local.y / local.z * f, local.z);
        }
    }

    /// <summary>Clocks; the host sets them every frame.</summary>
    public static class Time
    {
        public static float time, deltaTime = 1f / 60f, unscaledDeltaTime = 1f / 60f, smoothDeltaTime = 1f / 60f,
            realtimeSinceStartup, timeScale = 1f, fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Random
    {
        /// <summary>
        /// A fixed seed of 1 gives the same sequence on every run, unlike Unity, which seeds its
        /// generator differently at each start.
        /// </summary>
        public static System.Random Source = new System.Random(1);
        public static float value { get { return (float)Source.NextDouble(); } }
        /// <summary>
        /// NextDouble is below 1, so max is never returned, unlike Unity's float Range, which
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)Source.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : Source.Next(min, max); }
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }

    /// <summary>Debug drawing does nothing here (the plug-in patches it); exceptions go to standard error.</summary>
    public static class Debug
    {
        [MethodImpl(MethodImplOptions.NoInlining)] public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        [MethodImpl(MethodImplOptions.NoInlining)] public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        [MethodImpl(MethodImplOptions.NoInlining)] public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        [MethodImpl(MethodImplOptions.NoInlining)] public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }
}
