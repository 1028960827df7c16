// Stand-in for Unity's engine (UnityEngine.Events): UnityAction delegates and UnityEvent listener lists, invoked in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Holds only listeners added at run time; Unity's persistent, inspector-set listeners have no
    /// counterpart here.
    /// </summary>
    public abstract class UnityEventCalls<D> where D : Delegate
    {
        readonly List<D> calls = new List<D>();
        public void AddListener(D call) => calls.Add(call);
        public void RemoveListener(D call) => calls.RemoveAll(c => c.Equals(call));
        public void RemoveAllListeners() => calls.Clear();
        protected D[] Snapshot() => calls.ToArray();
    }

    public class UnityEvent : UnityEventCalls<UnityAction>
    {
        public void Invoke() { foreach (var c in Snapshot()) c(); }
    }

    public class UnityEvent<T0> : UnityEventCalls<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var c in Snapshot()) c(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventCalls<UnityAction<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1) { foreach (var c in Snapshot()) c(arg0, arg1); }
    }
}
