// Stand-in for Unity's UnityEngine.GameObject: components, active state, layer, tag, SendMessage; see README.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfRaw = true;
        internal bool keepOnLoad;   // DontDestroyOnLoad (set on the root)

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            objName = name;
            Transform t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            Engine.Register(this);
            Engine.Added(t);
        }

        public Transform transform => components.Count > 0 ? components[0] as Transform : null;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is stored as the layer in this stub, while Unity accepts only 0 to 31 and logs
        /// an error for any other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is kept as the tag in this stub, while Unity throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => activeSelfRaw;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentRaw)
                {
                    GameObject g = t.gameObject;
                    if (!g.activeSelfRaw || g.IsDestroyed) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value || IsDestroyed) return;
            activeSelfRaw = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Serialization.FillDefaults(c);
            components.Add(c);
            Engine.Added(c);
            Engine.Refresh(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.IsDestroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.IsDestroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => InTree<T>().FirstOrDefault();
        IEnumerable<T> InTree<T>()
        {
            if (!activeInHierarchy) yield break;
            foreach (T c in GetComponents<T>()) yield return c;
            foreach (Transform child in transform.children.ToArray())
                foreach (T c in child.gameObject.InTree<T>()) yield return c;
        }

        // Calls the method on every MonoBehaviour of this object that has it (private too); as in Unity,
        // nothing is sent to an inactive object.
        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy) return;
            bool any = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.IsDestroyed && Engine.CallMessage(c, methodName, null)) any = true;
            if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
