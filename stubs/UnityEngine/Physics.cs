// Stand-in for Unity's physics (plain box overlaps, no collision response); see README.md.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotation = 112, FreezeAll = 126,
    }

    public struct LayerMask
    {
        [SerializeField] int m_Bits;
        public int value { get => m_Bits; set => m_Bits = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Bits;
        public static implicit operator LayerMask(int bits) => new LayerMask { m_Bits = bits };
        public static int NameToLayer(string layerName) => Host.LayerIndex(layerName);

    }

    public struct Ray
    {
        Vector3 m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        // The hit Rigidbody's Transform, else the collider's.
        public Transform transform => collider == null ? null : (collider.attachedRigidbody ?? (Component)collider).transform;
    }

    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
        public Vector3 point { get; }
        public Vector3 normal { get; }
    }

    // What a behaviour's OnCollisionEnter learns about the other side.
    public class Collision
    {
        internal Collision(Collider other, ContactPoint contact) { collider = other; contacts = new[] { contact }; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint[] contacts { get; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The Rigidbody on this object or the nearest parent that has one.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override void OnAdded() => Physics.s_Boxes.Add(this);

        internal Physics.Box World()
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 s = t.lossyScale;
            return new Physics.Box(t.TransformPoint(center),
                new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward },
                new[] { Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f, Math.Abs(size.z * s.z) / 2f });
        }
    }

    // Capsules take no part in the physics here.
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public RigidbodyConstraints constraints { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        internal override void OnAdded() => Physics.s_Bodies.Add(this);

        // Changes the velocity at once; Force and Acceleration count as pushing for one physics step.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force * (1f / mass); break;
                default: velocity += force; break;
            }
        }

        // The force is given in the body's local axes.
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);
    }

    public class Rigidbody2D : Component
    {
        public float mass { get; set; } = 1f;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // Boxes this close count as touching, so a body resting on the ground stays in contact.
        const float ContactMargin = 0.01f;
        static HashSet<Pair> s_Pairs = new HashSet<Pair>();
        // Every BoxCollider and Rigidbody created (AddComponent or Instantiate), destroyed ones dropped on use.
        internal static readonly List<BoxCollider> s_Boxes = new List<BoxCollider>();
        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();

        static Physics() => Host.Resetting += () => s_Pairs = new HashSet<Pair>();

        // Nearest enabled BoxCollider on the mask's layers that the ray enters within maxDistance. A ray that starts
        // inside a box does not hit it. The default mask is Unity's: every layer but 2 ("Ignore Raycast").
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = float.PositiveInfinity, int layerMask = ~(1 << 2))
        {
            hitInfo = default;
            bool found = false;
            Vector3 dir = direction.normalized;
            foreach (BoxCollider box in Active(s_Boxes))
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                if (!box.World().Enter(origin, dir, out float t, out Vector3 normal)) continue;
                if (t > maxDistance || found && t >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = box };
                found = true;
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = ~(1 << 2)) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // One physics step, run by the host after each FixedUpdate step: move the bodies, then report the overlaps.
        internal static void Simulate(float dt)
        {
            List<BoxCollider> boxes = Active(s_Boxes);
            var owners = boxes.ConvertAll(b => b.attachedRigidbody);
            var world = boxes.ConvertAll(b => b.World());
            var grounds = new List<Box>();
            for (int i = 0; i < boxes.Count; i++)
                if (owners[i] is null && !boxes[i].isTrigger) grounds.Add(world[i]);

            foreach (Rigidbody body in Active(s_Bodies))
            {
                if (body.isKinematic) continue;
                Vector3 v = body.velocity;
                if (body.useGravity) v += gravity * dt;
                v = v * Math.Max(0f, 1f - body.drag * dt);
                RigidbodyConstraints frozen = body.constraints;
                if ((frozen & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
                if ((frozen & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
                if ((frozen & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
                Vector3 step = v * dt;
                body.transform.position += step;
                if (Rest(body, boxes, owners, grounds, step.y) && v.y < 0f) v.y = 0f;
                body.velocity = v;
            }

            for (int i = 0; i < boxes.Count; i++)
                if (!(owners[i] is null)) world[i] = boxes[i].World();
            var current = new HashSet<Pair>();
            for (int i = 0; i < boxes.Count; i++)
            {
                if (owners[i] is null) continue;   // a pair is checked from a side that has a body
                for (int j = 0; j < boxes.Count; j++)
                {
                    Rigidbody ra = owners[i], rb = owners[j];
                    if (!(rb is null) && j < i || ReferenceEquals(ra, rb)) continue;   // seen already, or the same body
                    bool trigger = boxes[i].isTrigger || boxes[j].isTrigger;
                    // As in Unity, solid contacts need a moving (non-kinematic) body on one side.
                    if (!trigger && !(ra != null && !ra.isKinematic) && !(rb != null && !rb.isKinematic)) continue;
                    if (!world[i].Overlaps(world[j])) continue;
                    current.Add(new Pair(boxes[i], boxes[j], trigger, world[i], world[j]));
                }
            }
            HashSet<Pair> previous = s_Pairs;
            s_Pairs = current;
            foreach (Pair p in previous)
            {
                // As in Unity, a collider deactivated, disabled or destroyed inside a trigger sends no exit.
                if (current.Contains(p) || !p.Trigger || !boxes.Contains(p.A as BoxCollider) || !boxes.Contains(p.B as BoxCollider)) continue;
                Notify(p.A, "OnTriggerExit", p.B);
                Notify(p.B, "OnTriggerExit", p.A);
            }
            foreach (Pair p in current)
            {
                if (previous.Contains(p)) continue;
                if (p.Trigger)
                {
                    Notify(p.A, "OnTriggerEnter", p.B);
                    Notify(p.B, "OnTriggerEnter", p.A);
                }
                else
                {
                    Notify(p.A, "OnCollisionEnter", new Collision(p.B, new ContactPoint(p.Point, p.Normal)));
                    Notify(p.B, "OnCollisionEnter", new Collision(p.A, new ContactPoint(p.Point, -p.Normal)));
                }
            }
        }

        // A body whose boxes sink below the top of a solid box without a Rigidbody (and that was above that top before
        // the step) is set on top of it. All the body's boxes count, triggers too: the capsules that would hold it up in
        // Unity take no part here. Returns whether the body was set down.
        static bool Rest(Rigidbody body, List<BoxCollider> boxes, List<Rigidbody> owners, List<Box> grounds, float stepY)
        {
            bool any = false;
            Vector3 min = default, max = default;
            for (int i = 0; i < boxes.Count; i++)
            {
                if (!ReferenceEquals(owners[i], body)) continue;
                Box b = boxes[i].World();
                min = any ? Vector3.Min(min, b.Min) : b.Min;
                max = any ? Vector3.Max(max, b.Max) : b.Max;
                any = true;
            }
            if (!any) return false;
            float centreBefore = (min.y + max.y) / 2f - stepY, top = float.NegativeInfinity;
            foreach (Box g in grounds)
            {
                if (min.x < g.Max.x && max.x > g.Min.x && min.z < g.Max.z && max.z > g.Min.z && min.y < g.Max.y && centreBefore >= g.Max.y)
                    top = Math.Max(top, g.Max.y);
            }
            if (float.IsNegativeInfinity(top)) return false;
            body.transform.position += new Vector3(0f, top - min.y, 0f);
            return true;
        }

        // Sends the message to the behaviours of the collider's object, and of its Rigidbody's object when that is
        // another one. As in Unity, disabled behaviours get it too, and no receiver is needed.
        static void Notify(Collider self, string message, object arg)
        {
            if (!Live(self)) return;
            GameObject own = self.gameObject;
            Send(own, message, arg);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && !ReferenceEquals(body.gameObject, own)) Send(body.gameObject, message, arg);
        }

        static void Send(GameObject target, string message, object arg)
        {
            if (target.doomed || !target.activeInHierarchy) return;
            foreach (Component c in target.components.ToArray())
                if (c is MonoBehaviour && Live(c)) Engine.CallMessage(c, message, arg);
        }

        // Not destroyed, and not waiting for a Destroy at the end of the frame.
        static bool Live(Component c) => c != null && !c.doomed;

        // The live ones on active scene objects (colliders: enabled ones).
        static List<T> Active<T>(List<T> all) where T : Component
        {
            all.RemoveAll(c => c.IsDestroyed);
            return all.FindAll(c => !c.doomed && !(c is Collider box && !box.enabled) && c.gameObject.activeInHierarchy);
        }

        // A BoxCollider in world space: centre, unit axes and half extents.
        internal sealed class Box
        {
            readonly Vector3 m_Centre;
            readonly Vector3[] m_Axes;
            readonly float[] m_Half;

            internal readonly Vector3 Min, Max;   // world-aligned bounds

            internal Box(Vector3 centre, Vector3[] axes, float[] half)
            {
                m_Centre = centre; m_Axes = axes; m_Half = half;
                var extent = new Vector3(Radius(Vector3.right), Radius(Vector3.up), Radius(Vector3.forward));
                Min = centre - extent;
                Max = centre + extent;
            }

            internal Vector3 Centre => m_Centre;

            float Radius(Vector3 axis) =>
                m_Half[0] * Math.Abs(Vector3.Dot(m_Axes[0], axis)) + m_Half[1] * Math.Abs(Vector3.Dot(m_Axes[1], axis)) + m_Half[2] * Math.Abs(Vector3.Dot(m_Axes[2], axis));

            // Bounds first, then the separating-axis test on the 15 axes of two boxes.
            internal bool Overlaps(Box other)
            {
                if (Min.x > other.Max.x + ContactMargin || other.Min.x > Max.x + ContactMargin ||
                    Min.y > other.Max.y + ContactMargin || other.Min.y > Max.y + ContactMargin ||
                    Min.z > other.Max.z + ContactMargin || other.Min.z > Max.z + ContactMargin) return false;
                Vector3 between = other.m_Centre - m_Centre;
                for (int i = 0; i < 15; i++)
                {
                    Vector3 axis = i < 3 ? m_Axes[i] : i < 6 ? other.m_Axes[i - 3] : Vector3.Cross(m_Axes[(i - 6) / 3], other.m_Axes[(i - 6) % 3]);
                    float length = axis.magnitude;
                    if (length < 1e-4f) continue;
                    if (Math.Abs(Vector3.Dot(between, axis)) > Radius(axis) + other.Radius(axis) + ContactMargin * length) return false;
                }
                return true;
            }

            // Where a ray (unit direction) enters the box; false if it misses, runs away from it, or starts inside.
            internal bool Enter(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                normal = default;
                Vector3 toCentre = m_Centre - origin;
                for (int i = 0; i < 3; i++)
                {
                    float e = Vector3.Dot(m_Axes[i], toCentre), f = Vector3.Dot(m_Axes[i], dir);
                    if (Math.Abs(f) < 1e-8f)
                    {
                        if (Math.Abs(e) > m_Half[i]) { distance = 0f; return false; }
                        continue;
                    }
                    float t1 = (e - m_Half[i]) / f, t2 = (e + m_Half[i]) / f;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near) { near = t1; normal = f > 0f ? -m_Axes[i] : m_Axes[i]; }
                    far = Math.Min(far, t2);
                }
                distance = near;
                return near >= 0f && near <= far;
            }
        }

        // An overlapping pair of colliders, equal to the same two colliders in either order.
        sealed class Pair
        {
            internal readonly Collider A, B;
            internal readonly bool Trigger;
            internal readonly Vector3 Point, Normal;   // contact point; normal points from B towards A

            internal Pair(Collider a, Collider b, bool trigger, Box boxA, Box boxB)
            {
                A = a; B = b; Trigger = trigger;
                // The midpoint of the two centres, clamped into the overlap of their bounds.
                Vector3 mid = (boxA.Centre + boxB.Centre) * 0.5f, lo = Vector3.Max(boxA.Min, boxB.Min), hi = Vector3.Min(boxA.Max, boxB.Max);
                Point = new Vector3(Clamp(mid.x, lo.x, hi.x), Clamp(mid.y, lo.y, hi.y), Clamp(mid.z, lo.z, hi.z));
                Normal = (boxA.Centre - boxB.Centre).normalized;
            }

            static float Clamp(float v, float lo, float hi) => Math.Min(Math.Max(v, lo), hi);

            public override bool Equals(object obj) => obj is Pair p &&
                (ReferenceEquals(A, p.A) && ReferenceEquals(B, p.B) || ReferenceEquals(A, p.B) && ReferenceEquals(B, p.A));

            public override int GetHashCode() => RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B);
        }
    }
}
