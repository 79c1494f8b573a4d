// Stand-in for UnityEngine.Events: UnityEvent keeps listeners and Invoke calls them. The calls a scene or prefab
// wires in the Inspector are its persistent calls (data: target, method, argument); they run first, as in Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    // One call wired in the Inspector: a method of the target (a component, or a GameObject's component named by
    // "component", or the GameObject itself), with a fixed argument or the event's own.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string component;
        public string method;
        public string argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount() { return persistentCalls.Count; }
        public string GetPersistentMethodName(int index) { return persistentCalls[index].method; }
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }
        public abstract void RemoveAllListeners();

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                object target = call.target;
                if (target is GameObject go && !string.IsNullOrEmpty(call.component)) target = go.GetComponent(call.component);
                if (target == null || (target is Object o && !o)) continue;
                MethodInfo mi = null;
                foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                    if (m.Name == call.method && m.GetParameters().Length <= 1 && (mi == null || m.GetParameters().Length == (call.argument != null || eventArgs.Length > 0 ? 1 : 0))) mi = m;
                if (mi == null) throw new MissingMethodException(target.GetType().Name, call.method);
                ParameterInfo[] ps = mi.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { call.argument != null ? Argument(call.argument, ps[0].ParameterType) : eventArgs.Length > 0 ? eventArgs[0] : null };
                try { mi.Invoke(target, args); }
                catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            }
        }

        static object Argument(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public override void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public override void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }
}
