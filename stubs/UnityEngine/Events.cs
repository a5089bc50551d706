// Stand-in for Unity's engine: UnityEvent and UnityAction.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    // Invoke calls the inspector-wired (persistent) calls, then the listeners, as registered when it
    // starts, even if a listener changes the list. RemoveAllListeners leaves the persistent calls.
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> persistent = new List<UnityAction>(), calls = new List<UnityAction>();
        // Host side: a call wired in the inspector.
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in persistent.Concat(calls).ToArray()) c(); }
        internal override UnityEventBase Copy() { var e = (UnityEvent)MemberwiseClone(); e.persistent = new List<UnityAction>(persistent); e.calls = new List<UnityAction>(calls); return e; }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> persistent = new List<UnityAction<T0>>(), calls = new List<UnityAction<T0>>();
        public void AddPersistentListener(UnityAction<T0> call) => persistent.Add(call);
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0) { foreach (var c in persistent.Concat(calls).ToArray()) c(arg0); }
        internal override UnityEventBase Copy() { var e = (UnityEvent<T0>)MemberwiseClone(); e.persistent = new List<UnityAction<T0>>(persistent); e.calls = new List<UnityAction<T0>>(calls); return e; }
    }
}
