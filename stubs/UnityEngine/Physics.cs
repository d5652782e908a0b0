// Stand-in for the game engine's physics (UnityEngine), kept plain: a Rigidbody that is not kinematic
// and has a SphereCollider falls, drags and moves each fixed step, and is pushed out of every other
// enabled mesh or box collider it overlaps, losing the part of its velocity going into the surface.
// Contacts that begin or end call OnCollisionEnter or OnCollisionExit on both objects. Other bodies
// do not move. Raycasts hit mesh and box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        /// <summary>
        /// Only Default has a number until NameLayer adds more names. Unity already knows its other
        /// built-in layers, such as Water and UI.
        /// </summary>
        private static readonly Dictionary<string, int> _names = new Dictionary<string, int> { { "Default", 0 } };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string name) => _names.TryGetValue(name, out int layer) ? layer : -1;

        /// <summary>Names a layer, as the project's settings do.</summary>
        public static void NameLayer(int layer, string name) => _names[name] = layer;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        /// <summary>
        /// Looks only on the collider's own object, while Unity's gives the Rigidbody the collider
        /// is attached to, which may be on a parent.
        /// </summary>
        public Rigidbody rigidbody => collider.GetComponent<Rigidbody>();
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;

        public Vector3 position => transform.position;

        /// <summary>Adds force / mass times the current step to the velocity.</summary>
        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        /// <summary>Moves a sphere that went from previous to center out of the collider, and removes the
        /// part of its velocity going into the surface; true when they touch.</summary>
        internal abstract bool Push(Vector3 previous, ref Vector3 center, float radius, ref Vector3 velocity);

        /// <summary>The distance along the ray to the collider, or infinity.</summary>
        internal abstract float Raycast(Ray ray);

        /// <summary>Puts the center at the given distance from point along n and stops the motion into n.</summary>
        protected static void Separate(ref Vector3 center, ref Vector3 velocity, Vector3 point, Vector3 n, float radius)
        {
            center = point + n * radius;
            float into = Vector3.Dot(velocity, n);
            if (into < 0f) velocity -= n * into;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        /// <summary>
        /// These are fixed results: nothing is pushed out of a sphere and every ray passes through
        /// it. In Unity, sphere colliders block other colliders and stop raycasts.
        /// </summary>
        internal override bool Push(Vector3 previous, ref Vector3 center, float radius, ref Vector3 velocity) => false;

        internal override float Raycast(Ray ray) => float.PositiveInfinity;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool Push(Vector3 previous, ref Vector3 sphereCenter, float radius, ref Vector3 velocity)
        {
            Vector3 local = transform.InverseTransformPoint(sphereCenter) - center;
            Vector3 half = size * 0.5f;
            Vector3 clamped = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
            if (clamped == local)
            {
                // Inside: out through the nearest face.
                Vector3 gap = half - new Vector3(Math.Abs(local.x), Math.Abs(local.y), Math.Abs(local.z));
                if (gap.x <= gap.y && gap.x <= gap.z) clamped.x = local.x < 0f ? -half.x : half.x;
                else if (gap.y <= gap.z) clamped.y = local.y < 0f ? -half.y : half.y;
                else clamped.z = local.z < 0f ? -half.z : half.z;
                Vector3 surface = transform.TransformPoint(clamped + center);
                Separate(ref sphereCenter, ref velocity, surface, (surface - sphereCenter).normalized, radius);
                return true;
            }
            Vector3 point = transform.TransformPoint(clamped + center);
            Vector3 away = sphereCenter - point;
            float dist = away.magnitude;
            if (dist >= radius) return false;
            Separate(ref sphereCenter, ref velocity, point, away / dist, radius);
            return true;
        }

        internal override float Raycast(Ray ray)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            Vector3 half = size * 0.5f;
            // tMin starts at 0, so a ray that starts inside the box hits it at distance 0. Unity's
            // raycasts skip a collider that contains the ray's origin.
            float tMin = 0f, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
                float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float ha = axis == 0 ? half.x : axis == 1 ? half.y : half.z;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < -ha || oa > ha) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (-ha - oa) / da, t2 = (ha - oa) / da;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            // d is one world unit of the ray, so t is a world distance.
            return tMin > tMax ? float.PositiveInfinity : tMin;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        private Vector3[] _world = new Vector3[0];
        private Vector3[] _normals = new Vector3[0];
        private int _meshVersion = -1;
        private Mesh _cachedMesh;
        private Matrix4x4 _cachedMatrix;

        /// <summary>The mesh's triangles in world space, three corners each, and their face normals.</summary>
        private Vector3[] worldTriangles
        {
            get
            {
                Matrix4x4 m = transform.localToWorldMatrix;
                if (sharedMesh != _cachedMesh || sharedMesh.version != _meshVersion || !m.Equals(_cachedMatrix))
                {
                    _cachedMesh = sharedMesh;
                    _meshVersion = sharedMesh.version;
                    _cachedMatrix = m;
                    int[] tris = sharedMesh.triangles;
                    Vector3[] verts = sharedMesh.vertices;
                    var world = new List<Vector3>();
                    var normals = new List<Vector3>();
                    for (int i = 0; i + 2 < tris.Length; i += 3)
                    {
                        Vector3 a = m.MultiplyPoint3x4(verts[tris[i]]), b = m.MultiplyPoint3x4(verts[tris[i + 1]]), c = m.MultiplyPoint3x4(verts[tris[i + 2]]);
                        Vector3 n = Vector3.Cross(b - a, c - a);
                        // Triangles without area have no surface to touch.
                        if (n.sqrMagnitude < 1e-12f) continue;
                        world.Add(a);
                        world.Add(b);
                        world.Add(c);
                        normals.Add(n.normalized);
                    }
                    _world = world.ToArray();
                    _normals = normals.ToArray();
                }
                return _world;
            }
        }

        internal override bool Push(Vector3 previous, ref Vector3 center, float radius, ref Vector3 velocity)
        {
            if (sharedMesh == null) return false;
            bool touched = false;
            Vector3[] w = worldTriangles;
            for (int i = 0; i + 2 < w.Length; i += 3)
            {
                Vector3 a = w[i], b = w[i + 1], c = w[i + 2], n = _normals[i / 3];
                float before = Vector3.Dot(previous - a, n), now = Vector3.Dot(center - a, n);
                if (before >= 0f != now >= 0f)
                {
                    // Went through the plane: back to the side it came from when it crossed the triangle.
                    Vector3 crossing = previous + (center - previous) * (before / (before - now));
                    if ((ClosestOnTriangle(crossing, a, b, c) - crossing).sqrMagnitude < 1e-8f)
                    {
                        Vector3 side = before >= 0f ? n : -n;
                        Separate(ref center, ref velocity, center - side * Vector3.Dot(center - a, side), side, radius);
                        touched = true;
                        continue;
                    }
                }
                if (Math.Abs(now) >= radius) continue;
                Vector3 q = ClosestOnTriangle(center, a, b, c);
                Vector3 away = center - q;
                float dist = away.magnitude;
                if (dist >= radius || dist < 1e-6f) continue;
                Separate(ref center, ref velocity, q, away / dist, radius);
                touched = true;
            }
            return touched;
        }

        internal override float Raycast(Ray ray)
        {
            float best = float.PositiveInfinity;
            if (sharedMesh == null) return best;
            Vector3[] w = worldTriangles;
            for (int i = 0; i + 2 < w.Length; i += 3)
            {
                // Moller-Trumbore, both faces.
                Vector3 e1 = w[i + 1] - w[i], e2 = w[i + 2] - w[i];
                Vector3 pv = Vector3.Cross(ray.direction, e2);
                float det = Vector3.Dot(e1, pv);
                // Both windings count here, while Unity's queries pass through back-facing
                // triangles unless Physics.queriesHitBackfaces is on.
                if (Math.Abs(det) < 1e-9f) continue;
                Vector3 tv = ray.origin - w[i];
                float u = Vector3.Dot(tv, pv) / det;
                if (u < 0f || u > 1f) continue;
                Vector3 qv = Vector3.Cross(tv, e1);
                float v = Vector3.Dot(ray.direction, qv) / det;
                if (v < 0f || u + v > 1f) continue;
                float t = Vector3.Dot(e2, qv) / det;
                if (t >= 0f && t < best) best = t;
            }
            return best;
        }

        private static Vector3 ClosestOnTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 ab = b - a, ac = c - a, ap = p - a;
            float d1 = Vector3.Dot(ab, ap), d2 = Vector3.Dot(ac, ap);
            if (d1 <= 0f && d2 <= 0f) return a;
            Vector3 bp = p - b;
            float d3 = Vector3.Dot(ab, bp), d4 = Vector3.Dot(ac, bp);
            if (d3 >= 0f && d4 <= d3) return b;
            float vc = d1 * d4 - d3 * d2;
            if (vc <= 0f && d1 >= 0f && d3 <= 0f) return a + ab * (d1 / (d1 - d3));
            Vector3 cp = p - c;
            float d5 = Vector3.Dot(ab, cp), d6 = Vector3.Dot(ac, cp);
            if (d6 >= 0f && d5 <= d6) return c;
            float vb = d5 * d2 - d1 * d6;
            if (vb <= 0f && d2 >= 0f && d6 <= 0f) return a + ac * (d2 / (d2 - d6));
            float va = d3 * d6 - d5 * d4;
            if (va <= 0f && d4 - d3 >= 0f && d5 - d6 >= 0f) return b + (c - b) * ((d4 - d3) / (d4 - d3 + d5 - d6));
            float denom = 1f / (va + vb + vc);
            return a + ab * (vb * denom) + ac * (vc * denom);
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Read-only here. Unity's Physics.gravity has the same default but can be set.
        /// </summary>
        public static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset() => _contacts.Clear();

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.Raycast(ray);
                if (t <= maxDistance)
                    hits.Add(new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c });
            }
            // Hits come nearest first here, while Unity leaves the order of RaycastNonAlloc
            // results undefined.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            int count = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < count; i++) results[i] = hits[i];
            return count;
        }

        private static List<Collider> Colliders()
        {
            var result = new List<Collider>();
            foreach (GameObject go in Engine.sceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.enabled) result.Add(col);
                }
            }
            return result;
        }

        internal static void Step(float dt)
        {
            List<Collider> colliders = Colliders();
            var contacts = new HashSet<(Collider, Collider)>();
            foreach (Collider c in colliders)
            {
                if (!(c is SphereCollider sphere)) continue;
                Rigidbody body = c.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic) continue;

                if (body.useGravity) body.velocity += gravity * dt;
                body.velocity *= Math.Max(0f, 1f - body.drag * dt);
                Vector3 previous = sphere.transform.position;
                Vector3 center = previous + body.velocity * dt;
                // Only the x scale sizes the sphere, and its center is the transform's position.
                // Unity uses the largest absolute scale axis and offsets by SphereCollider.center,
                // which this stub has no field for.
                float radius = sphere.radius * sphere.transform.lossyScale.x;
                Vector3 velocity = body.velocity;

                foreach (Collider other in colliders)
                {
                    if (other.gameObject != c.gameObject && other.Push(previous, ref center, radius, ref velocity))
                        contacts.Add((c, other));
                }
                body.velocity = velocity;
                sphere.transform.position = center;
            }

            // Only enter and exit are sent here. Unity also sends OnCollisionStay on each step
            // that a contact lasts.
            foreach ((Collider a, Collider b) in contacts)
            {
                if (!_contacts.Contains((a, b))) Touch(a, b, "OnCollisionEnter");
            }
            foreach ((Collider a, Collider b) in _contacts)
            {
                if (!contacts.Contains((a, b)) && !a.destroyed && !b.destroyed) Touch(a, b, "OnCollisionExit");
            }
            _contacts = contacts;
        }

        private static void Touch(Collider a, Collider b, string message)
        {
            Engine.SendTo(a.gameObject, message, new Collision { collider = b });
            Engine.SendTo(b.gameObject, message, new Collision { collider = a });
        }
    }
}
