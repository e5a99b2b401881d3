// Stand-in for Unity's UnityEngine.Events: actions and events with persistent (prefab-set) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentCall(Object target, string method)
            => m_PersistentCalls.Add(new PersistentCall { target = target, method = method });

        // Each call runs the public parameterless method of that name on the first component of the target that has it.
        protected void InvokePersistent()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                GameObject go = call.target as GameObject;
                Component c = go ? go.m_Components.Find(k => k.GetType().GetMethod(call.method, Type.EmptyTypes) != null) : null;
                c?.GetType().GetMethod(call.method, Type.EmptyTypes).Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized]
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_Calls.Add(call);

        public void Invoke()
        {
            InvokePersistent();
            Array.ForEach(m_Calls.ToArray(), call => call());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// The argument is ignored and there is no AddListener here, so only persistent calls run;
        /// Unity's UnityEvent&lt;T0&gt; passes arg0 to its listeners.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            InvokePersistent();
        }
    }
}
