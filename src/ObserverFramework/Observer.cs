/*
 * Provides debug helpers and the shorthand the game uses to reach EventDispatcher. Common wraps
 * Unity logging and assertions behind conditional attributes. EventDispatcherExtension lets any
 * MonoBehaviour register, remove or post events on the shared EventDispatcher.Instance through
 * this.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace ObserverFramework
{
    public class Common
    {
        /// <summary>
        /// With Conditional DEBUG, calls to these methods, including argument evaluation, are
        /// compiled out unless the calling build defines DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Log (object message)
        {
            Debug.Log(message);
        }

        [Conditional("DEBUG")]
        public static void Log(string format, params object[] args)
        {
            Debug.Log(string.Format(format, args));
        }

        [Conditional("DEBUG")]
        public static void LogWarning(object message, UnityEngine.Object context)
        {
            Debug.LogWarning(message, context);
        }

        [Conditional("DEBUG")]
        public static void LogWarning(UnityEngine.Object context, string format, params object[] args)
        {
            Debug.LogWarning(string.Format(format, args), context);
        }

        /// <summary>
        /// Warning logs only when condition is false, acting as a check that does not throw.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Warning(bool condition, object message)
        {
            if (!condition)
                Debug.LogWarning(message);
        }

        [Conditional("DEBUG")]
        public static void Warning(bool condition, object message, UnityEngine.Object context)
        {
            if (!condition)
                Debug.LogWarning(message, context);
        }

        [Conditional("DEBUG")]
        public static void Warning(bool condition, UnityEngine.Object context, string format, params object[] args)
        {
            if (!condition)
                Debug.LogWarning(string.Format(format, args), context);
        }

        /// <summary>
        /// Assertions exist only when ASSERT is defined, and they throw UnityException on a false
        /// condition instead of logging.
        /// </summary>
        [Conditional("ASSERT")]
        public static void Assert(bool condition)
        {
            if (!condition)
                throw new UnityException();
        }

        [Conditional("ASSERT")]
        public static void Assert(bool condition, string message)
        {
            if (!condition)
                throw new UnityException(message);
        }

        [Conditional("ASSERT")]
        public static void Assert(bool condition, string format, params object[] args)
        {
            if (!condition)
                throw new UnityException(string.Format(format, args));
        }
    }
    
    public static class EventDispatcherExtension
    {
        public static void RegisterListener(this MonoBehaviour sender, EventID eventID, Action<Component, object> callback)
        {
            // sender is not passed on, so a listener is tied only to the event ID and its
            // callback.
            EventDispatcher.Instance.RegisterListener(eventID, callback);
        }

        public static void RemoveListener(this MonoBehaviour sender, EventID eventID, Action<Component, object> callback)
        {
            EventDispatcher.Instance.RemoveListener(eventID, callback);
        }

        public static void PostEvent(this MonoBehaviour sender, EventID eventID, object param)
        {
            // Here sender is forwarded, and listeners receive it as their Component argument along
            // with param.
            EventDispatcher.Instance.PostEvent(eventID, sender, param);
        }

        public static void PostEvent(this MonoBehaviour sender, EventID eventID)
        {
            // Listeners that cast param must handle the null this overload sends.
            EventDispatcher.Instance.PostEvent(eventID, sender, null);
        }
    }
}
