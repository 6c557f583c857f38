// Stand-in for Unity's engine: the base of the game's scripts. The engine finds their messages
// (Awake, Start, Update, LateUpdate) by name, whatever their access.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield; the engine resumes it in later frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>
        /// Ends the routine where it waits; one already ended is left as it is.
        /// </summary>
        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }
    }
}
