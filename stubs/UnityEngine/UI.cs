// Stand-in for Unity's uGUI (UnityEngine.UI), UnityEngine.EventSystems and UnityEngine.Events: plain state
// holders, nothing is laid out or drawn; the host clicks buttons and moves sliders. See README.md.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{

    // Listeners set in the scene (Unity's persistent calls) are serialized, so Instantiate points their
    // targets at the clone.
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Host-facing (the scene builders): what the Inspector wires, a method by name (public or private)
        // on a behaviour or a GameObject, called with the argument when one is given, else with the
        // event's own argument if the method takes one. A destroyed target is skipped.
        public void AddPersistentListener(Object target, string method, object argument = null)
        {
            if (m_PersistentCalls == null)
                m_PersistentCalls = new List<PersistentCall>();
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = method, argument = argument });
        }

        protected void InvokePersistent(object[] eventArgs)
        {
            if (m_PersistentCalls == null)
                return;
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
                if (call.target != null)
                    call.Invoke(eventArgs);
        }
    }

    [Serializable]
    class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;

        public void Invoke(object[] eventArgs)
        {
            object[] args = argument != null ? new[] { argument } : eventArgs;
            MethodInfo method = Find(args.Length) ?? Find(0);
            if (method == null)
                throw new MissingMethodException(target.GetType().Name, methodName);
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        MethodInfo Find(int parameterCount)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (method.Name == methodName && method.GetParameters().Length == parameterCount)
                        return method;
            return null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void Invoke() { InvokePersistent(new object[0]); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { InvokePersistent(new object[] { arg0 }); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Enabled = new List<EventSystem>();

        static EventSystem() { Host.Resetting += s_Enabled.Clear; }

        // The most recently enabled event system, as in Unity.
        public static EventSystem current
        {
            get
            {
                s_Enabled.RemoveAll(e => e == null);
                return s_Enabled.Count > 0 ? s_Enabled[s_Enabled.Count - 1] : null;
            }
        }

        // Host-facing: set while the pointer being fed is over a UI element (nothing is laid out here).
        public bool pointerOverUI;

        public bool IsPointerOverGameObject() { return pointerOverUI; }
        public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }

        void OnEnable() { s_Enabled.Remove(this); s_Enabled.Add(this); }
        void OnDisable() { s_Enabled.Remove(this); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        float m_Value, m_MinValue, m_MaxValue = 1f;

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }

        // Clamped to [minValue, maxValue]; listeners hear every change, also one made by code.
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float input)
        {
            float clamped = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (clamped == m_Value)
                return;
            m_Value = clamped;
            onValueChanged.Invoke(clamped);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        float m_Horizontal;

        // Normalized scroll position, 0 (left) to 1 (right); the content is kept in range.
        public float horizontalNormalizedPosition
        {
            get { return m_Horizontal; }
            set { m_Horizontal = Mathf.Clamp(value, 0f, 1f); }
        }

    }
}
