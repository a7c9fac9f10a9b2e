// Stand-in for Unity's physics, plain: colliders are axis-aligned boxes, rigid bodies move by velocity and gravity and stop against boxes, trigger and collision messages, raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic, freezeRotation;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
        /// <summary>
        /// The position argument is ignored, so this only changes linear velocity; in Unity a force
        /// applied away from the centre of mass also adds torque.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }
        /// <summary>
        /// In this stub the push always goes through AddForce, so it changes velocity only and
        /// never adds spin, unlike Unity, where an explosion can also rotate the body.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            var d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0 && dist > explosionRadius) return;
            var dir = (d.normalized + Vector3.up * upwardsModifier).normalized;
            float falloff = explosionRadius > 0 ? 1 - dist / explosionRadius : 1;
            AddForce(dir * explosionForce * falloff, mode);
        }
        /// <summary>
        /// The transform moves at once here, with no sweep or collision along the way; Unity
        /// applies MovePosition during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        /// <summary>
        /// This does nothing because the stub does not simulate rotation.
        /// </summary>
        public void ResetInertiaTensor() { }
    }

    public class Collider : Component
    {
        bool m_enabled = true;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public Bounds bounds { get { var (min, max) = Box(); return new Bounds((min + max) / 2, max - min); } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal (Vector3 min, Vector3 max) Box()
        {
            var c = transform.TransformPoint(LocalCenter);
            var s = transform.lossyScale;
            // The extents come from the scale alone, so the box never turns with the transform;
            // Unity's box colliders rotate with their object.
            var e = Vector3.Scale(LocalSize, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) / 2;
            return (c - e, c + e);
        }
        public Vector3 ClosestPoint(Vector3 p) { var (min, max) = Box(); return Vector3.Max(min, Vector3.Min(max, p)); }
        internal override void OnRemoved() { Physics.Forget(this); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Vector3 LocalSize { get { return size; } }
        internal override Vector3 LocalCenter { get { return center; } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is treated as the cube that encloses it, so its corners can collide and be hit
        /// by rays; in Unity a sphere collider is round.
        /// </summary>
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
        internal override Vector3 LocalCenter { get { return center; } }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public int direction = 1;
        /// <summary>
        /// A capsule is treated as the box around it along its chosen axis, with no rounded ends,
        /// unlike Unity's capsule shape.
        /// </summary>
        internal override Vector3 LocalSize { get { var v = Vector3.one * radius * 2; v[direction] = Math.Max(height, radius * 2); return v; } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size / 2; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public Vector3 impulse, relativeVelocity;
        public ContactPoint[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Joint : Component { public Rigidbody connectedBody; }
    public class FixedJoint : Joint { }
    public class CharacterJoint : Joint { public bool enableProjection; }
    public class ConstantForce : Behaviour { public Vector3 force; }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float skin = 1e-4f;
        static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> contactPairs = new HashSet<(Collider, Collider)>();

        internal static void Reset() { triggerPairs.Clear(); contactPairs.Clear(); gravity = new Vector3(0, -9.81f, 0); }
        internal static void Forget(Collider c)
        {
            triggerPairs.RemoveWhere(p => p.Item1 == (object)c || p.Item2 == (object)c);
            contactPairs.RemoveWhere(p => p.Item1 == (object)c || p.Item2 == (object)c);
        }

        static List<Collider> Live()
        {
            return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b, float margin = 0)
        {
            return a.min.x < b.max.x + margin && a.max.x > b.min.x - margin && a.min.y < b.max.y + margin && a.max.y > b.min.y - margin && a.min.z < b.max.z + margin && a.max.z > b.min.z - margin;
        }

        internal static void Simulate(float dt)
        {
            var colliders = Live();
            var impulses = new Dictionary<(Collider, Collider), (Vector3, Vector3)>();
            // Only linear motion is simulated: angularVelocity, freezeRotation and the rotation
            // constraints have no effect here, whereas Unity integrates rotation.
            var bodies = Engine.LiveObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null && !r.isKinematic).ToList();
            foreach (var rb in bodies)
            {
                if (rb.destroyed || !rb.gameObject.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                var v = rb.velocity;
                var c = rb.constraints;
                if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                var own = colliders.Where(x => !x.isTrigger && x.attachedRigidbody == rb).ToList();
                var others = colliders.Where(x => !x.isTrigger && x.attachedRigidbody != rb).ToList();
                // a body inside a static box is pushed out the shortest way
                foreach (var mine in own)
                    foreach (var o in others.Where(x => x.attachedRigidbody == null))
                    {
                        var a = mine.Box(); var b = o.Box();
                        if (!Overlap(a, b)) continue;
                        int axis = 0; float push = float.MaxValue;
                        for (int i = 0; i < 3; i++)
                        {
                            float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
                            if (up < Math.Abs(push)) { push = up; axis = i; }
                            if (down < Math.Abs(push)) { push = -down; axis = i; }
                        }
                        var p = rb.transform.position; p[axis] += push; rb.transform.position = p;
                        var vel = rb.velocity; if (Math.Sign(vel[axis]) == -Math.Sign(push)) vel[axis] = 0; rb.velocity = vel;
                        v = rb.velocity;
                    }
                for (int axis = 0; axis < 3; axis++)
                {
                    float d = v[axis] * dt;
                    if (d == 0) continue;
                    Collider hitOwn = null, hitOther = null;
                    foreach (var mine in own)
                        {
                            var a = mine.Box();
                            var swept = a;
                            if (d > 0) swept.max[axis] += d; else swept.min[axis] += d;
                            foreach (var o in others)
                            {
                                var b = o.Box();
                                if (Overlap(a, b) || !Overlap(swept, b)) continue;
                                float allowed = d > 0 ? b.min[axis] - a.max[axis] - skin : b.max[axis] - a.min[axis] + skin;
                                if (Math.Abs(allowed) < Math.Abs(d) || Math.Sign(allowed) != Math.Sign(d)) { d = Math.Sign(allowed) != Math.Sign(d) ? 0 : allowed; hitOwn = mine; hitOther = o; }
                            }
                        }
                    var p = rb.transform.position; p[axis] += d; rb.transform.position = p;
                    if (hitOther != null)
                    {
                        var otherBody = hitOther.attachedRigidbody;
                        var lost = Vector3.zero; lost[axis] = rb.velocity[axis];
                        impulses[(hitOwn, hitOther)] = (lost * rb.mass, rb.velocity - (otherBody != null ? otherBody.velocity : Vector3.zero));
                        var vel = rb.velocity; vel[axis] = 0; rb.velocity = vel;
                    }
                }
            }
            // contacts: non-trigger boxes that touch, where one side is a moving body; OnCollisionEnter when a contact begins
            var solid = Live().Where(c => !c.isTrigger).ToList();
            var bodyOf = solid.ToDictionary(c => c, c => c.attachedRigidbody);
            var newContacts = new HashSet<(Collider, Collider)>();
            var events = new List<(Collider self, Collider other, Rigidbody otherBody, Vector3 impulse, Vector3 rel)>();
            for (int i = 0; i < solid.Count; i++)
                for (int j = i + 1; j < solid.Count; j++)
                {
                    Collider a = solid[i], b = solid[j];
                    Rigidbody ra = bodyOf[a], rb2 = bodyOf[b];
                    if ((ra == null || ra.isKinematic) && (rb2 == null || rb2.isKinematic)) continue;
                    if (ra != null && ra == rb2) continue;
                    if (!Overlap(a.Box(), b.Box(), 0.01f)) continue;
                    var key = (a, b);
                    newContacts.Add(key);
                    if (contactPairs.Contains(key)) continue;
                    if (!impulses.TryGetValue((a, b), out var hit) && impulses.TryGetValue((b, a), out hit)) { }
                    if (hit.Item2 == Vector3.zero) hit.Item2 = (ra != null ? ra.velocity : Vector3.zero) - (rb2 != null ? rb2.velocity : Vector3.zero);
                    events.Add((a, b, rb2, hit.Item1, hit.Item2));
                    events.Add((b, a, ra, hit.Item1, -hit.Item2));
                }
            // Only OnCollisionEnter is sent from these contacts; Unity also sends OnCollisionStay
            // while a contact lasts and OnCollisionExit when it ends.
            contactPairs = newContacts;
            foreach (var e in events)
            {
                if (!e.self || !e.other) continue;
                var point = e.self.ClosestPoint(e.other.ClosestPoint(e.self.transform.position));
                var n = (e.self.bounds.center - e.other.ClosestPoint(e.self.bounds.center)).normalized;
                var col = new Collision { collider = e.other, rigidbody = e.otherBody, impulse = e.impulse, relativeVelocity = e.rel, contacts = new[] { new ContactPoint { point = point, normal = n, thisCollider = e.self, otherCollider = e.other } } };
                Deliver(e.self, "OnCollisionEnter", col);
            }
            Triggers(Live());
        }

        static void Deliver(Collider self, string message, object arg)
        {
            if (!self || !self.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var g in targets)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed && mb.awoken) Messages.Send(mb, message, arg);
        }

        static void Triggers(List<Collider> colliders)
        {
            var now = new HashSet<(Collider, Collider)>();
            var boxes = colliders.ToDictionary(c => c, c => c.Box());
            var bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            foreach (var t in colliders.Where(c => c.isTrigger))
                foreach (var o in colliders)
                {
                    if (o == t || (o.isTrigger && now.Contains((o, t)))) continue;
                    var bt = bodies[t]; var bo = bodies[o];
                    if (bt == null && bo == null) continue;
                    if (bt != null && bt == bo) continue;
                    if (Overlap(boxes[t], boxes[o])) now.Add((t, o));
                }
            var previous = triggerPairs;
            triggerPairs = now;
            foreach (var pair in previous)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2)
                {
                    Deliver(pair.Item1, "OnTriggerExit", pair.Item2);
                    Deliver(pair.Item2, "OnTriggerExit", pair.Item1);
                }
            foreach (var pair in now)
            {
                bool was = previous.Contains(pair);
                var msg = was ? "OnTriggerStay" : "OnTriggerEnter";
                Deliver(pair.Item1, msg, pair.Item2);
                Deliver(pair.Item2, msg, pair.Item1);
            }
        }

        /// <summary>
        /// These overloads take no layer mask or trigger option, so every enabled collider counts,
        /// triggers included.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(origin, direction, out _, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            var dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Live())
            {
                var (min, max) = c.Box();
                if (Inside(origin, min, max)) continue;
                float tmin = 0, tmax = float.PositiveInfinity; int hitAxis = -1;
                bool miss = false;
                for (int a = 0; a < 3 && !miss; a++)
                {
                    if (Math.Abs(dir[a]) < 1e-9f) { if (origin[a] < min[a] || origin[a] > max[a]) miss = true; continue; }
                    float t1 = (min[a] - origin[a]) / dir[a], t2 = (max[a] - origin[a]) / dir[a];
                    if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
                    if (t1 > tmin) { tmin = t1; hitAxis = a; }
                    tmax = Math.Min(tmax, t2);
                    if (tmin > tmax) miss = true;
                }
                if (miss || hitAxis < 0 || tmin > best) continue;
                best = tmin; found = true;
                var n = Vector3.zero; n[hitAxis] = -Math.Sign(dir[hitAxis]);
                hitInfo = new RaycastHit { collider = c, distance = tmin, point = origin + dir * tmin, normal = n };
            }
            return found;
        }
        static bool Inside(Vector3 p, Vector3 min, Vector3 max) { return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z; }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Raycast(start, end - start, out hitInfo, (end - start).magnitude); }
    }
}
