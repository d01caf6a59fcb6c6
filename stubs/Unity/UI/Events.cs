// Stand-in for UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>): listeners kept in order and called by Invoke.
// No persistent (editor-set) listeners exist here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _calls = new List<Delegate>();

        protected void Add(Delegate call) { if (call != null) _calls.Add(call); }
        protected void Remove(Delegate call) => _calls.RemoveAll(c => c.Equals(call));
        // A copy, so a listener may add or remove listeners while the event runs.
        protected Delegate[] Calls => _calls.ToArray();
        public void RemoveAllListeners() => _calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction c in Calls) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Calls) c(arg0); }
    }
}
