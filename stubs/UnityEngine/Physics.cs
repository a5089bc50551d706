// Stand-in for Unity's engine: plain physics (Rigidbody, sphere and axis-aligned box colliders, raycasts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;
        public bool useGravity = true;
        internal Vector3 pendingAcceleration, pendingVelocity;   // applied at the next physics step

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / mass; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: pendingVelocity += force / mass; break;
                case ForceMode.VelocityChange: pendingVelocity += force; break;
            }
        }
    }

    public class Collider : Component
    {
        static int nextId;
        internal readonly int id = ++nextId;
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>(true);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    // Axis-aligned in world space: the rotation of the object is ignored.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    /// <summary>
    /// Only the other collider is filled in, while Unity's Collision also carries contact points,
    /// relative velocity and impulse.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    /// <summary>
    /// Unlike Unity's RaycastHit, there is no surface normal.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider?.attachedRigidbody;
        // As in Unity: the transform of the hit rigidbody if there is one, else of the collider.
        public Transform transform => rigidbody != null ? rigidbody.transform : collider?.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        /// <summary>
        /// Every new contact bounces with this fixed factor, while Unity's default physic material
        /// has no bounciness; there are no materials or friction here.
        /// </summary>
        const float Restitution = 0.5f;
        const float Skin = 0.005f;   // a contact lasts until the shapes are this far apart
        static HashSet<long> contacts = new HashSet<long>();

        internal static void Reset()
        {
            contacts.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }

        static List<Collider> ActiveColliders()
        {
            var list = new List<Collider>();
            foreach (var c in Engine.components)
                if (c is Collider col && col.enabled && !col.destroyed && col.gameObject.activeInHierarchy) list.Add(col);
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (var c in Engine.components.ToArray())
            {
                if (!(c is Rigidbody rb) || rb.destroyed || !rb.gameObject.activeInHierarchy) continue;
                rb.velocity += rb.pendingAcceleration * dt + rb.pendingVelocity;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
                rb.pendingAcceleration = rb.pendingVelocity = Vector3.zero;
            }

            // Only pairs with at least one rigidbody are tested.
            var cols = ActiveColliders();
            var bodies = new Rigidbody[cols.Count];
            for (int i = 0; i < cols.Count; i++) bodies[i] = cols[i].attachedRigidbody;
            var now = new HashSet<long>();
            for (int i = 0; i < cols.Count; i++)
            {
                if (bodies[i] == null) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    if (j == i || bodies[j] == bodies[i] || (bodies[j] != null && j < i)) continue;
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    float pen = Overlap(a, b, out Vector3 n);
                    long key = Math.Min(a.id, b.id) * 0x100000000L + Math.Max(a.id, b.id);
                    bool was = contacts.Contains(key);
                    if (!(pen > 0 || (was && pen > -Skin))) continue;
                    now.Add(key);
                    if (a.isTrigger || b.isTrigger)
                    {
                        // Only entry is reported: unlike Unity, OnTriggerStay, OnTriggerExit,
                        // OnCollisionStay and OnCollisionExit are never sent, and a pair that
                        // separates is simply left out of the next contacts set.
                        if (!was) { Notify(a, b, "OnTriggerEnter", b); Notify(b, a, "OnTriggerEnter", a); }
                        continue;
                    }
                    Resolve(ra, rb, n, pen, !was);
                    if (!was)
                    {
                        Notify(a, b, "OnCollisionEnter", new Collision { collider = b });
                        Notify(b, a, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            }
            contacts = now;
        }

        // Sent to the collider's object, and to its rigidbody's object if that is another one.
        static void Notify(Collider self, Collider other, string message, object arg)
        {
            Engine.SendToObject(self.gameObject, message, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Engine.SendToObject(rb.gameObject, message, arg);
        }

        // Pushes dynamic bodies apart along n (from b to a); a new contact bounces, a lasting one rests.
        static void Resolve(Rigidbody ra, Rigidbody rb, Vector3 n, float pen, bool bounce)
        {
            // Mass is ignored: each dynamic body takes half the push, or all of it against a
            // collider with no rigidbody, and only its own velocity is reflected, unlike Unity's
            // solver, which weighs bodies by mass.
            bool da = ra != null, db = rb != null;
            float share = da && db ? 0.5f : 1f;
            float k = bounce ? 1f + Restitution : 1f;
            if (da)
            {
                if (pen > 0) ra.transform.position += n * (pen * share);
                float vn = Vector3.Dot(ra.velocity, n);
                if (vn < 0) ra.velocity -= n * (vn * k);
            }
            if (db)
            {
                if (pen > 0) rb.transform.position -= n * (pen * share);
                float vn = Vector3.Dot(rb.velocity, -n);
                if (vn < 0) rb.velocity += n * (vn * k);
            }
        }

        static void Sphere(SphereCollider s, out Vector3 c, out float r)
        {
            c = s.transform.TransformPoint(s.center);
            Vector3 l = s.transform.lossyScale;
            r = s.radius * Math.Max(Math.Abs(l.x), Math.Max(Math.Abs(l.y), Math.Abs(l.z)));
        }

        static void Box(BoxCollider b, out Vector3 c, out Vector3 half)
        {
            c = b.transform.TransformPoint(b.center);
            Vector3 l = b.transform.lossyScale;
            half = new Vector3(Math.Abs(b.size.x * l.x), Math.Abs(b.size.y * l.y), Math.Abs(b.size.z * l.z)) * 0.5f;
        }

        // Penetration depth (negative when apart) and the normal pointing from b to a.
        static float Overlap(Collider a, Collider b, out Vector3 n)
        {
            n = Vector3.up;
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                Sphere(sa, out var ca, out float ra);
                Sphere(sb, out var cb, out float rb);
                Vector3 d = ca - cb;
                float dist = d.magnitude;
                if (dist > 1e-6f) n = d / dist;
                return ra + rb - dist;
            }
            if (a is SphereCollider s1 && b is BoxCollider b1) return SphereBox(s1, b1, out n);
            if (a is BoxCollider b2 && b is SphereCollider s2)
            {
                float pen = SphereBox(s2, b2, out n);
                n = -n;
                return pen;
            }
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                Box(ba, out var ca, out var ha);
                Box(bb, out var cb, out var hb);
                Vector3 d = ca - cb;
                float ox = ha.x + hb.x - Math.Abs(d.x), oy = ha.y + hb.y - Math.Abs(d.y), oz = ha.z + hb.z - Math.Abs(d.z);
                if (ox <= oy && ox <= oz) { n = new Vector3(d.x < 0 ? -1 : 1, 0, 0); return ox; }
                if (oy <= oz) { n = new Vector3(0, d.y < 0 ? -1 : 1, 0); return oy; }
                n = new Vector3(0, 0, d.z < 0 ? -1 : 1);
                return oz;
            }
            return float.NegativeInfinity;
        }

        static float SphereBox(SphereCollider s, BoxCollider b, out Vector3 n)
        {
            Sphere(s, out var c, out float r);
            Box(b, out var bc, out var h);
            Vector3 min = bc - h, max = bc + h;
            var closest = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
            Vector3 d = c - closest;
            float dist = d.magnitude;
            if (dist > 1e-6f) { n = d / dist; return r - dist; }
            // The centre is inside the box: leave through the nearest face.
            float best = float.MaxValue;
            n = Vector3.up;
            for (int k = 0; k < 3; k++)
            {
                float up = Get(max, k) - Get(c, k), down = Get(c, k) - Get(min, k);
                if (up < best) { best = up; n = Axis(k, 1); }
                if (down < best) { best = down; n = Axis(k, -1); }
            }
            return r + best;
        }

        static float Get(Vector3 v, int k) => k == 0 ? v.x : k == 1 ? v.y : v.z;
        static Vector3 Axis(int k, float s) => k == 0 ? new Vector3(s, 0, 0) : k == 1 ? new Vector3(0, s, 0) : new Vector3(0, 0, s);

        // ---- raycasts (triggers included; a ray starting inside a collider does not hit it) ----

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        /// <summary>
        /// There is no layer mask or trigger-interaction argument as in Unity's overloads, so every
        /// active collider can be hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            var hits = RaycastAll(origin, direction, maxDistance);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return hits.ToArray();
            foreach (var c in ActiveColliders())
            {
                float t;
                if (c is SphereCollider s ? !RaySphere(s, origin, dir, out t) : !(c is BoxCollider b) || !RayBox(b, origin, dir, out t))
                    continue;
                if (t <= maxDistance)
                    hits.Add(new RaycastHit { point = origin + dir * t, distance = t, collider = c });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        static bool RaySphere(SphereCollider s, Vector3 o, Vector3 d, out float t)
        {
            Sphere(s, out var c, out float r);
            Vector3 m = o - c;
            float bq = Vector3.Dot(m, d), cq = Vector3.Dot(m, m) - r * r, disc = bq * bq - cq;
            t = -bq - (float)Math.Sqrt(Math.Max(0, disc));
            return disc >= 0 && cq > 0 && t >= 0;
        }

        static bool RayBox(BoxCollider b, Vector3 o, Vector3 d, out float t)
        {
            Box(b, out var c, out var h);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int k = 0; k < 3; k++)
            {
                float ok = Get(o, k), dk = Get(d, k), lo = Get(c, k) - Get(h, k), hi = Get(c, k) + Get(h, k);
                if (Math.Abs(dk) < 1e-9f)
                {
                    if (ok < lo || ok > hi) { t = 0; return false; }
                    continue;
                }
                float t1 = (lo - ok) / dk, t2 = (hi - ok) / dk;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
            }
            t = tmin;
            return tmin <= tmax && tmin >= 0;
        }
    }
}
