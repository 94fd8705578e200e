// Stand-in for UnityEngine (Unity engine): MonoBehaviour and its coroutines (StartCoroutine,
// StopAllCoroutines), Coroutine and what a coroutine may yield: null (the next frame), WaitForSeconds,
// or a nested IEnumerator (run in place until it ends).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine on '" + name + "' ignored: its object is inactive or destroyed.");
                return null;
            }
            return Stubs.Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            foreach (var c in m_Coroutines.ToArray()) Stubs.Engine.StopCoroutine(c);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;

        // The frame it last yielded in, and for a WaitForSeconds the time it may go on.
        internal int m_WaitFrame;
        internal double m_WaitUntil;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
