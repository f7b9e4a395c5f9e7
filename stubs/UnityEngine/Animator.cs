// Stand-in for Unity's Animator: it keeps its parameters; the scene gives it clip events ("when this
// parameter takes this value, after this delay, send this message"), since there are no clips here; see README.md.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        sealed class ClipEvent { public string parameter; public object value; public float delay; public string message; }

        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        List<ClipEvent> clipEvents = new List<ClipEvent>();
        [System.NonSerialized] List<(double due, string message)> pending = new List<(double, string)>();

        public void SetTrigger(string name) => Fire(name, null);
        public void SetBool(string name, bool value) => Set(name, value);
        public bool GetBool(string name) => values.TryGetValue(name, out object v) && v is bool b && b;
        public void SetInteger(string name, int value) => Set(name, value);
        // The parameters set so far (a controller would declare them up front).
        public AnimatorControllerParameter[] parameters =>
            values.Keys.Select(k => new AnimatorControllerParameter { name = k }).ToArray();

        // For scene builders: when SetBool/SetInteger changes `parameter` to `value` (SetTrigger: value
        // null; parameter null: when the animator is enabled), after `delay` seconds of scaled time SendMessage(message)
        // on this GameObject. The event is dropped if the object is deactivated (or the animator disabled) first.
        public void AddClipEvent(string parameter, object value, float delay, string message) =>
            clipEvents.Add(new ClipEvent { parameter = parameter, value = value, delay = delay, message = message });

        void Set(string name, object value)
        {
            bool changed = !values.TryGetValue(name, out object old) || !Equals(old, value);
            values[name] = value;
            if (changed) Fire(name, value);
        }

        void Fire(string name, object value)
        {
            if (!isActiveAndEnabled) return;
            foreach (ClipEvent e in clipEvents)
                if (e.parameter == name && (value == null ? e.value == null : Equals(Normalize(e.value, value), value)))
                    pending.Add((Time.timeD + e.delay, e.message));
        }
        static object Normalize(object v, object like) =>
            v == null || like == null || v.GetType() == like.GetType() ? v : System.Convert.ChangeType(v, like.GetType());

        void Update()
        {
            if (pending.Count == 0) return;
            var due = pending.FindAll(p => p.due <= Time.timeD);
            pending.RemoveAll(p => p.due <= Time.timeD);
            foreach (var p in due)
                if (isActiveAndEnabled) gameObject.SendMessage(p.message);
        }

        // Unity resets an animator's state when it is disabled: pending events go.
        void OnDisable() => pending.Clear();

        // Enabled, it plays its default state's clip: the events given with no parameter.
        void OnEnable() => clipEvents.FindAll(e => e.parameter == null).ForEach(e => pending.Add((Time.timeD + e.delay, e.message)));
    }

    public class AnimatorControllerParameter
    {
        public string name;
    }
}
