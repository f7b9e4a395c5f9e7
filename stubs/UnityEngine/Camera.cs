// Stand-in for Unity's UnityEngine.Camera (orthographic projection only, no rendering); see README.md.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();   // every camera created, destroyed ones dropped on use

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);   // normalized viewport on the screen
        public float aspect => rect.width * Screen.width / (rect.height * Screen.height);

        // The first enabled camera on an active object tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => c.IsDestroyed);
                Camera first = null;
                foreach (Camera c in s_All)
                {
                    if (c.doomed || !c.isActiveAndEnabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        internal override void OnAdded() => s_All.Add(this);

        // Viewport: (0,0) bottom left, (1,1) top right of the camera's rect; z = distance along the camera's forward.
        // A perspective camera is projected as orthographic too: the game's cameras are orthographic.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = orthographicSize;
            return new Vector3(p.x / (half * aspect) * 0.5f + 0.5f, p.y / half * 0.5f + 0.5f, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float half = orthographicSize;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * half * aspect, (position.y - 0.5f) * 2f * half, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = rect;
            return new Vector3((r.x + v.x * r.width) * Screen.width, (r.y + v.y * r.height) * Screen.height, v.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = rect;
            float vx = (position.x / Screen.width - r.x) / r.width, vy = (position.y / Screen.height - r.y) / r.height;
            return ViewportToWorldPoint(new Vector3(vx, vy, position.z));
        }

        // Starts on the near clip plane under the screen point and runs along the camera's forward.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
        }
    }
}
