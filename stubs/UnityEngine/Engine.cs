// Stand-in for the engine's player loop (a stand-in-only class): scenes, the frame, messages found by
// name, coroutines, animator events and deferred destruction. One frame is 0.02 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
        }

        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(GameObject target, string function)> animatorEvents = new List<(GameObject, string)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly RenderTexture source = new RenderTexture(), destination = new RenderTexture();
        static bool building;
        static double time;
        internal static int activeScene = -1, pendingScene = -1;

        /// <summary>Registers a scene in build order; build makes its objects.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Runs one frame of 0.02 s of game time.</summary>
        public static void Frame()
        {
            foreach (var behaviour in Behaviours())
            {
                if (!Runs(behaviour) || behaviour.started) continue;
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // FixedUpdate and the physics step run exactly once per frame and only while timeScale
            // is above zero, whereas Unity runs as many fixed steps as the scaled time since the
            // last one requires.
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            Broadcast("Update");
            time += Time.deltaTime;
            foreach (var routine in routines.ToList())
            {
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (time >= routine.resumeAt) Advance(routine);
            }
            var events = animatorEvents.ToList();
            animatorEvents.Clear();
            foreach (var (target, function) in events)
            {
                if (target != null) target.SendMessage(function);
            }
            foreach (var camera in Object.FindObjectsOfType<Camera>().Where(Runs))
            {
                foreach (var component in camera.gameObject.components.ToList()) Send(component, "OnRenderImage", source, destination);
            }
            EndFrame();
        }

        static List<Behaviour> Behaviours() => objects.SelectMany(o => o.components).OfType<Behaviour>().ToList();

        static bool Runs(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Broadcast(string message)
        {
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.started && Runs(behaviour)) Send(behaviour, message);
            }
        }

        static void EndFrame()
        {
            foreach (var obj in toDestroy.ToList())
            {
                if (obj is GameObject gameObject)
                {
                    gameObject.transform.parent = null;
                    DestroyTree(gameObject);
                }
                else if (obj is Component component && !component.destroyed)
                {
                    component.gameObject.components.Remove(component);
                    component.destroyed = true;
                }
            }
            toDestroy.Clear();
            if (pendingScene >= 0) LoadNow();
            Input.EndFrame();
        }

        static void DestroyTree(GameObject gameObject)
        {
            if (gameObject.destroyed) return;
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (var component in gameObject.components) component.destroyed = true;
            foreach (var child in gameObject.transform.children) DestroyTree(child.gameObject);
        }

        internal static void MarkForDestroy(Object obj)
        {
            if (obj != null) toDestroy.Add(obj);
        }

        /// <summary>
        /// Destroys every object of the current scene, builds the pending one, then wakes what it
        /// made, once it is all wired.
        /// </summary>
        static void LoadNow()
        {
            foreach (var gameObject in objects.ToList()) DestroyTree(gameObject);
            routines.Clear();
            animatorEvents.Clear();
            Physics.Clear();
            activeScene = pendingScene;
            pendingScene = -1;
            building = true;
            try { scenes[activeScene].build(); }
            finally { building = false; }
            foreach (var root in objects.Where(o => o.transform.parent == null).ToList()) Wake(root);
            SceneManager.OnLoaded();
        }

        /// <summary>Awake (once) and OnEnable for what is now active under root.</summary>
        internal static void Wake(GameObject root)
        {
            if (building || !root.activeInHierarchy) return;
            foreach (var behaviour in root.components.OfType<Behaviour>().ToList())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                if (behaviour.enabled) Send(behaviour, "OnEnable");
            }
            foreach (var child in root.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Advance(routine);
        }

        static void Advance(Routine routine)
        {
            if (!routine.steps.MoveNext()) routines.Remove(routine);
            else routine.resumeAt = time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        /// <summary>
        /// Calls the named method, at any visibility, found from the component's class up through its
        /// bases: the most derived one. A script's exception is thrown on, not swallowed.
        /// </summary>
        internal static void Send(Component component, string name, params object[] args)
        {
            Type type = component.GetType();
            if (!messages.TryGetValue((type, name), out var method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                }
                messages[(type, name)] = method;
            }
            if (method == null) return;
            // The exception leaves Frame, so the remaining behaviours and EndFrame are skipped for
            // this frame. Unity instead logs it and goes on with the next callback.
            try { method.Invoke(component, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
