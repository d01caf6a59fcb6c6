// Stand-in for UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>): persistent calls (the listeners saved with
// a scene or prefab, set in Unity's editor; here the host's scene table adds them) run first, then the listeners added
// by code, in order. Persistent calls are saved data: Instantiate copies them and points them at the copy's own
// objects; listeners added by code are not copied.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // A method of an object, called by name; one taking a parameter is given the saved constant bool, or else the
        // saved object argument, or else the event's own value (a dynamic call, as a toggle's bool handler is).
        [Serializable]
        private sealed class PersistentCall
        {
            public Object target;
            public string methodName;
            public Object argument;
            public bool? boolArgument;

            public void Invoke(object value)
            {
                if (target == null) return; // a destroyed target is skipped, as in the engine
                var m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public);
                var p = m.GetParameters();
                m.Invoke(target, p.Length == 1 ? new[] { boolArgument ?? (p[0].ParameterType.IsInstanceOfType(argument) ? argument : value) } : null);
            }
        }

        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private readonly List<Delegate> _calls = new List<Delegate>();

        /// <summary>Stand-in only: adds a persistent call, as Unity's editor does when a scene is made (the host's scene table
        /// stands for the scene file); boolArgument is a constant bool set in the editor (SetActive(false), MovePanel(true)).</summary>
        public void StandInAddPersistentCall(Object target, string methodName, Object argument = null, bool? boolArgument = null) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, boolArgument = boolArgument });

        protected void Add(Delegate call) { if (call != null) _calls.Add(call); }
        protected void Remove(Delegate call) => _calls.RemoveAll(c => c.Equals(call));
        protected void InvokePersistent(object value = null) { foreach (var p in m_PersistentCalls.ToArray()) p.Invoke(value); }
        // A copy, so a listener may add or remove listeners while the event runs.
        protected Delegate[] Calls => _calls.ToArray();
        // As in the engine, only the listeners added by code go; persistent calls stay.
        public void RemoveAllListeners() => _calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { InvokePersistent(); foreach (UnityAction c in Calls) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (UnityAction<T0> c in Calls) c(arg0); }
    }
}
