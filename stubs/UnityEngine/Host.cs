// Stand-in for the Unity engine (UnityEngine): the host's side (Host: pointer and frames) and the engine loop behind it (messages, coroutines, destroys).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Touch or mouse button 0 held or not, from the next frame, and whether it is over a UI object (there is no raycaster).</summary>
        public static void SetPointer(bool held, bool overUi = false)
        {
            Input.requested = held;
            Input.overUi = overUi;
        }

        /// <summary>Runs frames; physics is the host's physics step, which sends collision messages.</summary>
        public static void RunFrames(int count, Action physics = null)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.InFrame = true;
                Input.NextFrame();
                foreach (MonoBehaviour behaviour in Engine.Behaviours())
                    if (behaviour.enabledNow && !behaviour.started)
                    {
                        behaviour.started = true;
                        Engine.Call(behaviour, "Start");
                    }
                // Exactly one FixedUpdate runs each frame, because every frame lasts Time.Step.
                // Unity runs as many fixed steps as the frame's real time needs.
                Engine.Pass("FixedUpdate");
                Rigidbody.ApplyMoves();
                physics?.Invoke();
                Engine.Pass("Update");
                foreach (Coroutine coroutine in Engine.Coroutines.ToArray())
                    if (!coroutine.done && Time.frameCount >= coroutine.resumeFrame)
                        Engine.Step(coroutine);
                Engine.Pass("LateUpdate");
                Time.frameCount++;
                Engine.InFrame = false;
                while (Engine.PendingDestroys.Count > 0)
                {
                    Object target = Engine.PendingDestroys[0];
                    Engine.PendingDestroys.RemoveAt(0);
                    Engine.DestroyNow(target);
                }
                if (Engine.SceneLoadPending)
                {
                    Engine.SceneLoadPending = false;
                    SceneManager.Load();
                }
            }
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<Object> PendingDestroys = new List<Object>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static bool InFrame, Building, SceneLoadPending;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MonoBehaviour[] Behaviours() => Components.OfType<MonoBehaviour>().ToArray();

        internal static void Pass(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.enabledNow && behaviour.started)
                    Call(behaviour, message);
        }

        /// <summary>Calls a message by name, public or not, declared on the class or a base class.</summary>
        internal static void Call(MonoBehaviour behaviour, string name, object value = null)
        {
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[key] = method;
            }
            // An exception thrown by a message leaves the frame loop and reaches the host. Unity
            // logs such an exception and goes on with the other callbacks.
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 1 ? new[] { value } : null, null);
        }

        /// <summary>Awake (once) and OnEnable when active, OnDisable when it stops being; none of it while a scene is built.</summary>
        internal static void SetState(MonoBehaviour behaviour, bool active)
        {
            if (behaviour.destroyed)
                return;
            if (active && !Building)
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
                if (!behaviour.enabledNow && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.enabledNow = true;
                    Call(behaviour, "OnEnable");
                }
            }
            else if (!active && behaviour.enabledNow)
            {
                behaviour.enabledNow = false;
                StopAll(behaviour);
                Call(behaviour, "OnDisable");
            }
        }

        internal static void Refresh(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                SetState(behaviour, gameObject.activeInHierarchy);
            foreach (Transform child in gameObject.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed)
                return;
            if (target is GameObject gameObject)
            {
                MonoBehaviour[] behaviours = gameObject.components.OfType<MonoBehaviour>().ToArray();
                foreach (MonoBehaviour behaviour in behaviours)
                    SetState(behaviour, false);
                foreach (Transform child in gameObject.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (MonoBehaviour behaviour in behaviours)
                    Ended(behaviour);
                gameObject.transform.Attach(null);
                foreach (Component component in gameObject.components)
                {
                    component.destroyed = true;
                    Components.Remove(component);
                }
                Objects.Remove(gameObject);
            }
            else if (target is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    SetState(behaviour, false);
                    Ended(behaviour);
                }
                component.gameObject.components.Remove(component);
                Components.Remove(component);
            }
            target.destroyed = true;
        }

        static void Ended(MonoBehaviour behaviour)
        {
            StopAll(behaviour);
            if (behaviour.awoken)
                Call(behaviour, "OnDestroy");
        }

        /// <summary>Resumes a coroutine and notes what it waits for next: a frame, game time, or another coroutine.</summary>
        internal static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                Stop(coroutine);
                if (coroutine.waiter != null && !coroutine.waiter.done)
                    Step(coroutine.waiter);
                return;
            }
            object wait = coroutine.routine.Current;
            // Between frames, frameCount already names the next frame to run.
            int now = InFrame ? Time.frameCount : Time.frameCount - 1;
            coroutine.resumeFrame = now + 1;
            if (wait is WaitForSeconds seconds)
                coroutine.resumeFrame = now + Math.Max(1, (int)Math.Ceiling(seconds.seconds / Time.Step - 0.0001));
            else if (wait is Coroutine inner && !inner.done)
            {
                coroutine.resumeFrame = int.MaxValue;
                inner.waiter = coroutine;
            }
        }

        internal static void Stop(Coroutine coroutine)
        {
            coroutine.done = true;
            Coroutines.Remove(coroutine);
        }

        internal static void StopAll(MonoBehaviour behaviour)
        {
            foreach (Coroutine coroutine in Coroutines.ToArray())
                if (ReferenceEquals(coroutine.owner, behaviour))
                    Stop(coroutine);
        }
    }
}
