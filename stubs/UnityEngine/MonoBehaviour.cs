// Stand-in for the Unity engine (UnityEngine): MonoBehaviour with its coroutines, Coroutine and WaitForSeconds.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// This MonoBehaviour derives straight from Component and has no enabled property, unlike
    /// Unity.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken, started, enabledNow;

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.Coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Engine.Stop(routine);

        public void StopAllCoroutines() => Engine.StopAll(this);
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal Coroutine waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
