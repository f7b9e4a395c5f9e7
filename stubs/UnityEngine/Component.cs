// Stand-in for Unity's Component, Behaviour and MonoBehaviour (Invoke, coroutines); see README.md.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        // Lifecycle state kept by Engine.
        internal bool awoken, live, started, startQueued;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        // Hook for stand-ins: called right after the component is created by AddComponent or Instantiate
        // (after a clone's fields are copied), before Awake.
        internal virtual void OnAdded() { }
        internal virtual bool EnabledFlag => true;
    }

    public class Behaviour : Component
    {
        internal bool enabledRaw = true;
        public bool enabled
        {
            get => enabledRaw;
            set { if (enabledRaw == value) return; enabledRaw = value; Engine.Refresh(this); }
        }
        public bool isActiveAndEnabled => enabledRaw && gameObject != null && gameObject.activeInHierarchy;
        internal override bool EnabledFlag => enabledRaw;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }
}
