// Stand-in for Unity 4's physics: Collider, BoxCollider, SphereCollider, Ray, RaycastHit, Physics, LayerMask.
// Colliders are world axis-aligned boxes (rotation ignored); triggers are found once per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        static int nextId;
        internal int id = ++nextId;
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        public Bounds bounds
        {
            get { return WorldBounds(); }
        }

        internal override Object CloneObject()
        {
            Collider copy = (Collider)base.CloneObject();
            copy.id = ++nextId;
            return copy;
        }

        internal bool Active
        {
            get { return !destroyed && enabled && owner != null && !owner.destroyed && owner.activeInHierarchy; }
        }

        protected static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds()
        {
            Vector3 scale = transform.lossyScale;
            return new Bounds(transform.position + Vector3.Scale(center, scale), Abs(Vector3.Scale(size, scale)));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 scale = Abs(transform.lossyScale);
            float r = radius * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
            // The sphere becomes the cube around it: with radius 0.5 at scale 1 the box is 1 wide,
            // so a point near a cube corner, about 0.87 from the centre, counts as a hit though a
            // true sphere would miss it.
            return new Bounds(transform.position + Vector3.Scale(center, transform.lossyScale), new Vector3(2 * r, 2 * r, 2 * r));
        }
    }

    public struct Ray
    {
        Vector3 rayOrigin;
        Vector3 rayDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            rayOrigin = origin;
            rayDirection = direction.normalized;
        }

        public Vector3 origin
        {
            get { return rayOrigin; }
            set { rayOrigin = value; }
        }

        public Vector3 direction
        {
            get { return rayDirection; }
            set { rayDirection = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return rayOrigin + rayDirection * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            // Only Unity's built-in layer names resolve; a layer a project names in the tag
            // manager gives -1 here, where Unity would return its index.
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
            }
            return -1;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        internal static void Reset()
        {
            touching.Clear();
        }

        static bool InMask(Collider c, int mask)
        {
            return mask == -1 || (mask & (1 << c.gameObject.layer)) != 0;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        // Slab test: distance along the ray where it enters the box, or -1.
        static float Enter(Ray ray, Bounds b, float maxDistance, bool allowInside)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction, min = b.min, max = b.max;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
                float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Mathf.Abs(da) < 1e-8f)
                {
                    if (oa < lo || oa > hi)
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (t1 > t2)
                {
                    float s = t1;
                    t1 = t2;
                    t2 = s;
                }
                tmin = Mathf.Max(tmin, t1);
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax)
                {
                    return -1f;
                }
            }
            if (tmax < 0f)
            {
                return -1f;
            }
            if (tmin < 0f)
            {
                return allowInside ? 0f : -1f;
            }
            return tmin <= maxDistance ? tmin : -1f;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Engine.colliders.ToArray())
            {
                if (!c.Active || !InMask(c, layerMask))
                {
                    continue;
                }
                float t = Enter(ray, c.WorldBounds(), distance, false);
                if (t >= 0f && (!found || t < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) };
                }
            }
            return found;
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float distance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            // Each axis of the box grows by the diameter, so by the radius on each side: a unit
            // box cast with radius 0.5 becomes 2 wide, a cube sweep rather than a sphere sweep.
            Vector3 grow = new Vector3(2 * radius, 2 * radius, 2 * radius);
            foreach (Collider c in Engine.colliders.ToArray())
            {
                if (!c.Active || !InMask(c, layerMask))
                {
                    continue;
                }
                Bounds b = c.WorldBounds();
                float t = Enter(ray, new Bounds(b.center, b.size + grow), distance, true);
                if (t >= 0f)
                {
                    hits.Add(new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) });
                }
            }
            return hits.ToArray();
        }

        // Once per frame: trigger pairs that start or stop overlapping.
        internal static void Step()
        {
            var active = new List<Collider>();
            var boxes = new List<Bounds>();
            foreach (Collider c in Engine.colliders)
            {
                if (c.Active)
                {
                    active.Add(c);
                    boxes.Add(c.WorldBounds());
                }
            }
            var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            var entered = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < active.Count; i++)
            {
                for (int j = i + 1; j < active.Count; j++)
                {
                    Collider a = active[i], b = active[j];
                    // No Rigidbody is needed for a trigger pair here, unlike Unity, where trigger
                    // messages need a rigidbody on at least one of the two objects.
                    if ((!a.isTrigger && !b.isTrigger) || a.owner == b.owner || !Overlap(boxes[i], boxes[j]))
                    {
                        continue;
                    }
                    if (a.id > b.id)
                    {
                        Collider s = a;
                        a = b;
                        b = s;
                    }
                    long key = ((long)a.id << 32) | (uint)b.id;
                    var pair = new KeyValuePair<Collider, Collider>(a, b);
                    now[key] = pair;
                    if (!touching.ContainsKey(key))
                    {
                        entered.Add(pair);
                    }
                }
            }
            var exited = new List<KeyValuePair<Collider, Collider>>();
            foreach (var entry in touching)
            {
                if (!now.ContainsKey(entry.Key) && entry.Value.Key.Active && entry.Value.Value.Active)
                {
                    exited.Add(entry.Value);
                }
            }
            touching.Clear();
            foreach (var entry in now)
            {
                touching[entry.Key] = entry.Value;
            }
            // Only enter and exit are sent; Unity also sends OnTriggerStay each frame a pair keeps
            // overlapping.
            foreach (var pair in entered)
            {
                Send(pair.Key, pair.Value, "OnTriggerEnter");
            }
            foreach (var pair in exited)
            {
                Send(pair.Key, pair.Value, "OnTriggerExit");
            }
        }

        static void Send(Collider a, Collider b, string message)
        {
            SendTo(a.owner, b, message);
            SendTo(b.owner, a, message);
        }

        static void SendTo(GameObject go, Collider other, string message)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && mb.awoken)
                {
                    Engine.SendMessage(mb, message, other);
                }
            }
        }
    }
}
