// Stand-in for the Unity engine (UnityEngine): SceneManager (UnityEngine.SceneManagement), loading the one scene the host registered.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Action scene;

        /// <summary>Host side: the action that builds the scene; it replaces any earlier one.</summary>
        public static void Register(Action buildScene) => scene = buildScene;

        /// <summary>Inside a frame the load happens at the frame's end; outside one, at once.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (Engine.InFrame)
                Engine.SceneLoadPending = true;
            else
                Load();
        }

        /// <summary>Like Unity, the whole scene is built before any Awake, so its references are set first.</summary>
        internal static void Load()
        {
            foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent is null && !o.keepOnLoad).ToArray())
                Engine.DestroyNow(root);
            Engine.Building = true;
            scene();
            Engine.Building = false;
            foreach (MonoBehaviour behaviour in Engine.Behaviours())
                Engine.SetState(behaviour, behaviour.gameObject.activeInHierarchy);
        }
    }
}
