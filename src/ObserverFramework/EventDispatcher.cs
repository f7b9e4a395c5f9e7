using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ObserverFramework
{
    public enum EventID
    {
        GameStatus,
        Deactive
    }

    /// <summary>
    /// One dispatcher for the whole game, kept across scene loads. Owners need not remove their
    /// listeners: a listener whose behaviour has been destroyed is dropped instead of called.
    /// </summary>
    public class EventDispatcher
    {
        static EventDispatcher s_Instance;

        public static EventDispatcher Instance
        {
            get
            {
                if (s_Instance == null)
                    s_Instance = new EventDispatcher();
                return s_Instance;
            }
        }

        readonly Dictionary<EventID, List<Action<Component, object>>> m_Listeners =
            new Dictionary<EventID, List<Action<Component, object>>>();

        public void RegisterListener(EventID eventID, Action<Component, object> callback)
        {
            List<Action<Component, object>> listeners;
            if (!m_Listeners.TryGetValue(eventID, out listeners))
            {
                listeners = new List<Action<Component, object>>();
                m_Listeners.Add(eventID, listeners);
            }
            listeners.Add(callback);
        }

        public void RemoveListener(EventID eventID, Action<Component, object> callback)
        {
            List<Action<Component, object>> listeners;
            if (m_Listeners.TryGetValue(eventID, out listeners))
                listeners.Remove(callback);
        }

        /// <summary>
        /// Calls the listeners in registration order, on a copy, so a listener may register or
        /// remove others. One destroyed by an earlier listener is skipped too.
        /// </summary>
        public void PostEvent(EventID eventID, Component sender, object param)
        {
            List<Action<Component, object>> listeners;
            if (!m_Listeners.TryGetValue(eventID, out listeners))
                return;
            listeners.RemoveAll(IsDestroyed);
            foreach (Action<Component, object> callback in listeners.ToArray())
            {
                if (!IsDestroyed(callback))
                    callback(sender, param);
            }
        }

        /// <summary>
        /// The owner is the delegate's target, or for a lambda that captured locals, the behaviour
        /// its closure captured as this. A lambda that uses only this compiles to a method of the
        /// behaviour itself.
        /// </summary>
        static bool IsDestroyed(Action<Component, object> callback)
        {
            object target = callback.Target;
            if (target != null && !(target is UnityEngine.Object))
            {
                FieldInfo captured = target.GetType().GetField("<>4__this", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                target = captured != null ? captured.GetValue(target) : null;
            }
            UnityEngine.Object owner = target as UnityEngine.Object;
            return (object)owner != null && owner == null;
        }
    }
}
