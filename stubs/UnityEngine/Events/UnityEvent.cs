// Stand-in for Unity: UnityAction delegates and UnityEvent. Not Unity's code; a plain replacement so the game runs here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Holds only listeners added at runtime; unlike Unity, no persistent listeners from the
        /// Inspector are kept or invoked.
        /// </summary>
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void RemoveListener(UnityAction call) => calls.RemoveAll(c => c == call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void RemoveListener(UnityAction<T0> call) => calls.RemoveAll(c => c == call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
                call(arg0);
        }
    }
}
