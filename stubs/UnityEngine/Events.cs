// Stand-in for UnityEngine.Events: UnityEvent keeps listeners and Invoke calls them: first the persistent calls
// (the ones a scene or prefab wires in the Inspector: a target object, a public method and its static argument),
// then the listeners added by code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal class PersistentCall
        {
            internal Object target;
            internal string methodName;
            internal bool hasArgument;
            internal object argument;
            internal UnityEventCallState state = UnityEventCallState.RuntimeOnly;
        }

        internal readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void SetPersistentListenerState(int index, UnityEventCallState state) { if (index < persistentCalls.Count) persistentCalls[index].state = state; }
        public abstract void RemoveAllListeners();

        internal void CopyPersistentCalls(UnityEventBase from, Func<Object, Object> mapTarget)
        {
            foreach (PersistentCall c in from.persistentCalls)
                persistentCalls.Add(new PersistentCall { target = mapTarget(c.target), methodName = c.methodName, hasArgument = c.hasArgument, argument = c.argument, state = c.state });
        }

        // A persistent call runs the public method of that name on the target: on the component given, or on the
        // first component of the target GameObject that has it, or on the GameObject itself (SetActive).
        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (PersistentCall c in persistentCalls.ToArray())
            {
                if (c.state == UnityEventCallState.Off || c.target == null || c.target.destroyed) continue;
                object[] args = c.hasArgument ? new[] { c.argument } : eventArgs;
                object receiver = null;
                MethodInfo method = null;
                IEnumerable<object> candidates = c.target is GameObject go
                    ? go.GetComponents<Component>().Cast<object>().Append(go)
                    : new object[] { c.target };
                foreach (object o in candidates)
                {
                    method = FindPublicMethod(o.GetType(), c.methodName, args);
                    if (method == null && !c.hasArgument && args.Length > 0) { method = FindPublicMethod(o.GetType(), c.methodName, new object[0]); if (method != null) args = new object[0]; }
                    if (method != null) { receiver = o; break; }
                }
                if (method == null) { Debug.LogError("Persistent call: no public method '" + c.methodName + "' on '" + c.target.name + "'"); continue; }
                ParameterInfo[] ps = method.GetParameters();
                object[] callArgs = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++) callArgs[i] = ConvertArgument(args[i], ps[i].ParameterType);
                try { method.Invoke(receiver, callArgs); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
            }
        }

        static MethodInfo FindPublicMethod(Type type, string name, object[] args)
        {
            return type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length && !m.IsGenericMethodDefinition
                    && m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i]) || IsConvertible(args[i], p.ParameterType)).All(ok => ok));
        }

        static bool IsConvertible(object value, Type type)
        {
            return (value is IConvertible && (type.IsPrimitive || type == typeof(string) || type.IsEnum));
        }

        static object ConvertArgument(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.ToObject(type, System.Convert.ToInt32(value));
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public override void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { InvokePersistent(new object[0]); foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public override void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0) { InvokePersistent(new object[] { arg0 }); foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}
