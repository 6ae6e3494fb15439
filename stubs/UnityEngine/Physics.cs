// Stand-in for the Unity engine (not Unity's code): plain physics. Colliders are boxes aligned with
// their own transform; a fixed step integrates the awake rigidbodies, pushes them out of solid
// colliders along the shallowest axis and sends the contact and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Rigidbodies gather forces as pending velocity changes that Integrate applies once per step.
    /// Simulate then splits each overlap push by mass, snaps jointed bodies onto their connected
    /// bodies, and compares this step's overlapping pairs with the last step's to choose which
    /// messages to send.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum RigidbodyConstraints { None }

    public class PhysicMaterial : Object { }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag;
        public bool useGravity = true, detectCollisions = true;
        public RigidbodyConstraints constraints;
        internal bool sleeping;
        Vector3 pendingVelocity, pendingAngular;

        Vector3 Change(Vector3 f, ForceMode mode) => mode switch
        {
            ForceMode.Force => f / mass * Time.fixedDeltaTime,
            ForceMode.Acceleration => f * Time.fixedDeltaTime,
            ForceMode.Impulse => f / mass,
            _ => f,
        };
        /// <summary>
        /// Forces on a sleeping body wait until WakeUp, because Simulate skips sleeping bodies,
        /// while Unity's AddForce wakes the body.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => pendingVelocity += Change(force, mode);
        public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.rotation * force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode) => pendingAngular += Change(torque, mode);
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => AddTorque(transform.rotation * torque, mode);
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        /// <summary>
        /// The body stays asleep until WakeUp, while Unity wakes it again on contact.
        /// </summary>
        public void Sleep() => sleeping = true;
        public void WakeUp() => sleeping = false;

        internal void Integrate(float dt)
        {
            // Gravity is fixed at 9.81 downward, where Unity uses Physics.gravity.
            velocity += pendingVelocity + (useGravity ? new Vector3(0, -9.81f, 0) * dt : Vector3.zero);
            angularVelocity += pendingAngular;
            pendingVelocity = pendingAngular = Vector3.zero;
            float keep = Math.Max(0, 1 - drag * dt);
            velocity *= keep;
            angularVelocity *= keep;
            transform.position += velocity * dt;
            float turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (turn > 0) transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
        }
    }

    public class FixedJoint : Component
    {
        public Rigidbody connectedBody;
        Vector3 localPos;
        Quaternion localRot;
        bool bound;

        // Keeps the body where it was against the connected body when the joint first acted.
        internal void Hold()
        {
            Transform t = connectedBody.transform;
            if (!bound)
            {
                bound = true;
                localPos = Quaternion.Inverse(t.rotation) * (transform.position - t.position);
                localRot = Quaternion.Inverse(t.rotation) * transform.rotation;
            }
            transform.position = t.position + t.rotation * localPos;
            transform.rotation = t.rotation * localRot;
            GetComponent<Rigidbody>().velocity = connectedBody.velocity;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public PhysicMaterial material;
        internal virtual Vector3 half => Vector3.zero;
        internal virtual Vector3 offset => Vector3.zero;
        internal Vector3 worldCenter => transform.position + transform.rotation * offset;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }

        // The object that contacts name: the rigidbody's when there is one.
        internal Transform owner => attachedRigidbody?.transform ?? transform;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
        internal override Vector3 half => size / 2;
        internal override Vector3 offset => center;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is treated as a cube with sides twice the radius, so its corners collide and
        /// take ray hits, unlike Unity.
        /// </summary>
        internal override Vector3 half => new Vector3(radius, radius, radius);
    }

    public class Collision
    {
        public Transform transform;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider;
        public Transform transform => collider?.owner;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Engine.ActiveObjects().SelectMany(g => g.GetComponents<Collider>())
            .Where(c => c.enabled && c.attachedRigidbody?.detectCollisions != false).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (var c in Colliders())
            {
                Quaternion inv = Quaternion.Inverse(c.transform.rotation);
                Vector3 o = inv * (origin - c.worldCenter), d = inv * dir, h = c.half;
                float enter = float.MinValue, exit = float.MaxValue;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(d[i]) < 1e-8f)
                    {
                        if (Math.Abs(o[i]) > h[i]) { exit = -1; break; }
                        continue;
                    }
                    float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                    if (Math.Min(t1, t2) > enter) { enter = Math.Min(t1, t2); axis = i; }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                // A ray that starts inside a collider does not hit it.
                if (axis < 0 || enter < 0 || enter > exit || enter > best) continue;
                best = enter;
                Vector3 n = Vector3.zero;
                n[axis] = d[axis] > 0 ? -1 : 1;
                hitInfo = new RaycastHit { point = origin + dir * enter, normal = c.transform.rotation * n, collider = c };
            }
            return hitInfo.collider != null;
        }

        // How far a must move to leave b, in world space, or null when they do not overlap.
        static Vector3? Overlap(Collider a, Collider b)
        {
            Quaternion rot = b.transform.rotation;
            Vector3 d = Quaternion.Inverse(rot) * (a.worldCenter - b.worldCenter), ext = a.half + b.half, push = Vector3.zero;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (ext[i] - Math.Abs(d[i]) <= 0) return null;
                if (ext[i] - Math.Abs(d[i]) < ext[axis] - Math.Abs(d[axis])) axis = i;
            }
            push[axis] = (ext[axis] - Math.Abs(d[axis])) * (d[axis] < 0 ? -1 : 1);
            return rot * push;
        }

        static void Push(Rigidbody body, Vector3 push, float share)
        {
            if (body == null || share <= 0) return;
            body.transform.position += push * share;
            Vector3 n = push.normalized;
            float into = Vector3.Dot(body.velocity, n);
            if (into < 0) body.velocity -= n * into * share;
        }

        internal static void Simulate(float dt)
        {
            var bodies = Engine.ActiveObjects().Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null).ToList();
            foreach (var b in bodies.Where(b => !b.sleeping)) b.Integrate(dt);

            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders)
            {
                Rigidbody ra = a.attachedRigidbody;
                if (ra == null) continue;
                foreach (var b in colliders)
                {
                    Rigidbody rb = b.attachedRigidbody;
                    if (rb == ra || (rb != null && bodies.IndexOf(rb) < bodies.IndexOf(ra))) continue;
                    if (!(Overlap(a, b) is Vector3 push)) continue;
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger || ra.sleeping) continue;
                    float shareA = rb == null ? 1 : rb.mass / (ra.mass + rb.mass);
                    Push(ra, push, shareA);
                    Push(rb, -push, 1 - shareA);
                }
            }
            // A joint without a connected body does nothing, while Unity fixes the body to the
            // world.
            foreach (var j in Engine.ActiveObjects().SelectMany(g => g.GetComponents<FixedJoint>()).Where(j => j.connectedBody != null))
                j.Hold();

            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (!contacts.Contains((a, b)))
                {
                    if (trigger) Notify("OnTriggerEnter", a, b, b, a);
                    else Notify("OnCollisionEnter", a, b, new Collision { transform = b.owner }, new Collision { transform = a.owner });
                }
                if (trigger) Notify("OnTriggerStay", a, b, b, a);
            }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList())
                if (a.isTrigger || b.isTrigger) Notify("OnTriggerExit", a, b, b, a);
            contacts.Clear();
            contacts.UnionWith(now);
        }

        // Each side's message goes to its collider's object and to its rigidbody's object.
        static void Notify(string message, Collider a, Collider b, object forA, object forB)
        {
            foreach (var go in new[] { a.gameObject, a.owner.gameObject }.Distinct()) Engine.SendToObject(go, message, forA);
            foreach (var go in new[] { b.gameObject, b.owner.gameObject }.Distinct()) Engine.SendToObject(go, message, forB);
        }
    }
}
