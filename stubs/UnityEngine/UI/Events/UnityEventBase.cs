// Stand-in for UnityEngine.Events' UnityEventBase (headless: runtime listeners only, no persistent calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // The listeners, in the order they were added. Kept as delegates in a serialized field so that
        // Instantiate copies them and rebinds method-group listeners aimed at objects inside the copied tree.
        [SerializeField]
        private List<Delegate> m_Calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call == null)
                return;
            Calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            if (call == null)
                return;
            Calls.RemoveAll(d => d.Equals(call));
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        // The listeners registered when an Invoke starts (one added during the call waits for the next Invoke).
        internal Delegate[] PrepareInvoke()
        {
            return Calls.ToArray();
        }

        private List<Delegate> Calls
        {
            get
            {
                if (m_Calls == null)
                    m_Calls = new List<Delegate>();
                return m_Calls;
            }
        }
    }
}
