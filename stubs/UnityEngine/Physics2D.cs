// Stand-in for Unity's API: Physics 2D (bodies, colliders with world shapes, contacts and their messages, queries, layers).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionDetectionMode2D { None, Continuous }

    public sealed class Rigidbody2D : Component
    {
        [NonSerialized] Vector2 m_Force;
        [NonSerialized] float m_Torque;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 force) { m_Force += force; }
        public void AddTorque(float torque) { m_Torque += torque; }

        /// <summary>
        /// Only the forces and torque added since the last step move the body: there is no gravity,
        /// drag or push between touching colliders, and a kinematic body is moved by forces too. In
        /// Unity, gravity pulls a dynamic body, colliders push each other apart, and forces don't
        /// move a kinematic body.
        /// </summary>
        internal void Step(float dt)
        {
            velocity += m_Force * (dt / mass);
            angularVelocity += m_Torque * dt / mass;
            m_Force = Vector2.zero;
            m_Torque = 0f;
            if (velocity.x != 0f || velocity.y != 0f) transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0f) transform.Rotate(new Vector3(0f, 0f, angularVelocity * dt));
        }
    }

    // A collider's shape in world space: a circle, or polygons (one per path).
    sealed class Shape
    {
        public Collider2D c;
        public Rigidbody2D body;
        public Vector2[][] polys;
        public float cx, cy, r, minX, minY, maxX, maxY;
    }

    public abstract class Collider2D : Behaviour
    {
        static int s_NextId;
        [NonSerialized] internal readonly int m_Id = ++s_NextId;

        public bool isTrigger { get; set; }

        public Bounds bounds
        {
            get
            {
                Shape s = GetShape();
                return new Bounds(new Vector3((s.minX + s.maxX) / 2, (s.minY + s.maxY) / 2, transform.position.z),
                    new Vector3(s.maxX - s.minX, s.maxY - s.minY, 0f));
            }
        }

        public bool OverlapPoint(Vector2 point) { return Live && Physics2D.Contains(GetShape(), point.x, point.y); }

        internal bool Live { get { return this && enabled && gameObject.activeInHierarchy; } }

        internal abstract void Build(Shape s);

        internal Shape GetShape()
        {
            var s = new Shape { c = this };
            Build(s);
            if (s.polys == null)
            {
                s.minX = s.cx - s.r; s.maxX = s.cx + s.r; s.minY = s.cy - s.r; s.maxY = s.cy + s.r;
                return s;
            }
            s.minX = s.minY = float.MaxValue; s.maxX = s.maxY = float.MinValue;
            foreach (Vector2[] poly in s.polys)
                foreach (Vector2 p in poly)
                {
                    s.minX = Math.Min(s.minX, p.x); s.maxX = Math.Max(s.maxX, p.x);
                    s.minY = Math.Min(s.minY, p.y); s.maxY = Math.Max(s.maxY, p.y);
                }
            return s;
        }

        internal Vector2[] ToWorld(Vector2[] local)
        {
            var world = new Vector2[local.Length];
            for (int i = 0; i < local.Length; i++) world[i] = transform.TransformPoint(local[i]);
            return world;
        }

        internal Rigidbody2D AttachedBody()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                if (body != null) return body;
            }
            return null;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override void Build(Shape s)
        {
            float x = size.x / 2, y = size.y / 2;
            s.polys = new[] { ToWorld(new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) }) };
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override void Build(Shape s)
        {
            Vector3 p = transform.position, scale = transform.lossyScale;
            s.cx = p.x; s.cy = p.y;
            s.r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> m_Paths = new List<Vector2[]>
        {
            new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) }
        };

        public Vector2[] points { get { return GetPath(0); } set { SetPath(0, value); } }

        public int pathCount
        {
            get { return m_Paths.Count; }
            set
            {
                while (m_Paths.Count > value) m_Paths.RemoveAt(m_Paths.Count - 1);
                while (m_Paths.Count < value) m_Paths.Add(new Vector2[0]);
            }
        }

        public Vector2[] GetPath(int index) { return (Vector2[])m_Paths[index].Clone(); }

        public void SetPath(int index, Vector2[] points)
        {
            if (index >= pathCount) pathCount = index + 1;
            m_Paths[index] = (Vector2[])points.Clone();
        }

        internal override void Build(Shape s) { s.polys = m_Paths.ConvertAll(ToWorld).ToArray(); }
    }

    public struct JointMotor2D { }

    public struct JointAngleLimits2D { }

    public struct JointTranslationLimits2D { }

    /// <summary>
    /// Joints here only hold their settings and never constrain any body, unlike Unity, where a
    /// joint ties its body to the connected body.
    /// </summary>
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public bool collideConnected { get; set; }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
    }

    public sealed class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor { get; set; }
        public JointMotor2D motor { get; set; }
        public bool useLimits { get; set; }
        public JointAngleLimits2D limits { get; set; }
    }

    public sealed class SliderJoint2D : AnchoredJoint2D
    {
        public float angle { get; set; }
        public bool useMotor { get; set; }
        public JointMotor2D motor { get; set; }
        public bool useLimits { get; set; }
        public JointTranslationLimits2D limits { get; set; }
    }

    public sealed class SpringJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; }
        public float dampingRatio { get; set; }
        public float frequency { get; set; }
    }

    public sealed class DistanceJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; }
    }

    public struct RaycastHit2D
    {
        internal float m_Distance;

        internal RaycastHit2D(Collider2D hit, Vector2 at, float distance) : this()
        {
            collider = hit;
            point = at;
            m_Distance = distance;
        }

        public Collider2D collider { get; private set; }
        public Vector2 point { get; set; }
    }

    public class Collision2D
    {
        readonly Rigidbody2D m_Body;

        internal Collision2D(Collider2D other, Rigidbody2D body) { collider = other; m_Body = body; }

        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return m_Body != null ? m_Body.gameObject : collider.gameObject; } }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "AllyBullet", "AllySpaceship", "Anchor", "Crystal", "Debris", "EnemyBullet", "EnemySpaceship", "Gun",
        };

        public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(s_Names, layerName); }
    }

    public static class Physics2D
    {
        const int k_DefaultRaycastLayers = ~(1 << 2);
        static readonly int[] s_Ignored = new int[32];
        static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();

        sealed class Contact
        {
            public Collider2D a, b;
            public bool trigger;
        }

        // The layer collision matrix: the start unticks the pairs of layers that never meet.
        internal static void IgnoreLayers(int a, int b)
        {
            s_Ignored[a] |= 1 << b;
            s_Ignored[b] |= 1 << a;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
        {
            var found = new List<Collider2D>();
            foreach (Shape s in Shapes(layerMask))
                if (Contains(s, point.x, point.y)) found.Add(s.c);
            return found.ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            return RaycastAll(origin, direction, distance, k_DefaultRaycastLayers);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            float len = direction.magnitude;
            if (len == 0f) return hits.ToArray();
            float dx = direction.x / len, dy = direction.y / len;
            foreach (Shape s in Shapes(layerMask))
            {
                float t = Ray(s, origin.x, origin.y, dx, dy, distance);
                if (t >= 0f) hits.Add(new RaycastHit2D(s.c, new Vector2(origin.x + dx * t, origin.y + dy * t), t));
            }
            hits.Sort((x, y) => x.m_Distance.CompareTo(y.m_Distance));
            return hits.ToArray();
        }

        // One fixed step: bodies move, then trigger and collision messages for the pairs that touch.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Step(dt);
            List<Shape> shapes = Shapes(-1);
            foreach (Shape s in shapes) s.body = s.c.AttachedBody();
            Dictionary<long, Contact> before = s_Contacts;
            s_Contacts = new Dictionary<long, Contact>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape sa = shapes[i], sb = shapes[j];
                    Collider2D a = sa.c, b = sb.c;
                    if ((sa.body == null && sb.body == null) || sa.body == sb.body) continue;
                    if ((s_Ignored[a.gameObject.layer & 31] & (1 << b.gameObject.layer)) != 0) continue;
                    if (!Overlap(sa, sb) || !a.Live || !b.Live) continue;
                    long key = a.m_Id < b.m_Id ? ((long)a.m_Id << 32) | (uint)b.m_Id : ((long)b.m_Id << 32) | (uint)a.m_Id;
                    var contact = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                    s_Contacts[key] = contact;
                    bool stays = before.ContainsKey(key);
                    if (contact.trigger)
                    {
                        string message = stays ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                        a.gameObject.SendToScripts(message, b);
                        b.gameObject.SendToScripts(message, a);
                    }
                    else if (!stays)
                    {
                        // Only the first frame of a solid contact sends a message, so
                        // OnCollisionStay2D and OnCollisionExit2D are never sent, unlike Unity,
                        // which sends both. Pairs of kinematic bodies, or a kinematic body against
                        // a static collider, also get OnCollisionEnter2D here, while Unity by
                        // default sends collision messages only where a dynamic body takes part.
                        a.gameObject.SendToScripts("OnCollisionEnter2D", new Collision2D(b, sb.body));
                        b.gameObject.SendToScripts("OnCollisionEnter2D", new Collision2D(a, sa.body));
                    }
                }
            // A side switched off by a callback loses its contacts at once, so it meets anew when it comes back.
            foreach (var pair in new List<KeyValuePair<long, Contact>>(s_Contacts))
                if (!pair.Value.a.Live || !pair.Value.b.Live)
                {
                    s_Contacts.Remove(pair.Key);
                    before[pair.Key] = pair.Value;
                }
            foreach (var pair in before)
            {
                if (!pair.Value.trigger || s_Contacts.ContainsKey(pair.Key)) continue;
                Collider2D a = pair.Value.a, b = pair.Value.b;
                if (a) a.gameObject.SendToScripts("OnTriggerExit2D", b);
                if (b) b.gameObject.SendToScripts("OnTriggerExit2D", a);
            }
        }

        static List<Shape> Shapes(int layerMask)
        {
            var shapes = new List<Shape>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) shapes.Add(c.GetShape());
            return shapes;
        }

        static float Cross(float ax, float ay, float bx, float by) { return ax * by - ay * bx; }

        internal static bool Contains(Shape s, float x, float y)
        {
            if (s.polys == null) return (x - s.cx) * (x - s.cx) + (y - s.cy) * (y - s.cy) <= s.r * s.r;
            foreach (Vector2[] poly in s.polys)
                if (InPolygon(poly, x, y)) return true;
            return false;
        }

        static bool InPolygon(Vector2[] poly, float x, float y)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > y) != (poly[j].y > y)
                    && x < (poly[j].x - poly[i].x) * (y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }

        // Where the ray o + t*d (0 <= t <= max) meets segment p-q, or -1.
        static float RaySegment(float ox, float oy, float dx, float dy, float max, Vector2 p, Vector2 q)
        {
            float ex = q.x - p.x, ey = q.y - p.y, den = Cross(dx, dy, ex, ey);
            if (Math.Abs(den) < 1e-9f) return -1f;
            float wx = p.x - ox, wy = p.y - oy;
            float t = Cross(wx, wy, ex, ey) / den, u = Cross(wx, wy, dx, dy) / den;
            return t >= 0f && t <= max && u >= 0f && u <= 1f ? t : -1f;
        }

        static float Ray(Shape s, float ox, float oy, float dx, float dy, float max)
        {
            if (Contains(s, ox, oy)) return 0f;
            if (s.polys == null)
            {
                float fx = ox - s.cx, fy = oy - s.cy, b = fx * dx + fy * dy, disc = b * b - (fx * fx + fy * fy - s.r * s.r);
                if (disc < 0f) return -1f;
                float t = -b - (float)Math.Sqrt(disc);
                return t >= 0f && t <= max ? t : -1f;
            }
            float best = -1f;
            foreach (Vector2[] poly in s.polys)
                for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                {
                    float t = RaySegment(ox, oy, dx, dy, max, poly[j], poly[i]);
                    if (t >= 0f && (best < 0f || t < best)) best = t;
                }
            return best;
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.maxX < b.minX || b.maxX < a.minX || a.maxY < b.minY || b.maxY < a.minY) return false;
            if (a.polys == null && b.polys == null)
                return (a.cx - b.cx) * (a.cx - b.cx) + (a.cy - b.cy) * (a.cy - b.cy) <= (a.r + b.r) * (a.r + b.r);
            if (a.polys == null) return Overlap(b, a);
            foreach (Vector2[] pa in a.polys)
            {
                if (pa.Length == 0) continue;
                if (b.polys == null)
                {
                    if (InPolygon(pa, b.cx, b.cy)) return true;
                    for (int i = 0, j = pa.Length - 1; i < pa.Length; j = i++)
                        if (SegmentDistanceSq(pa[j], pa[i], b.cx, b.cy) <= b.r * b.r) return true;
                    continue;
                }
                foreach (Vector2[] pb in b.polys)
                    if (pb.Length > 0 && (InPolygon(pb, pa[0].x, pa[0].y) || InPolygon(pa, pb[0].x, pb[0].y) || EdgesCross(pa, pb)))
                        return true;
            }
            return false;
        }

        static bool EdgesCross(Vector2[] pa, Vector2[] pb)
        {
            for (int i = 0, j = pa.Length - 1; i < pa.Length; j = i++)
                for (int k = 0, l = pb.Length - 1; k < pb.Length; l = k++)
                    if (RaySegment(pa[j].x, pa[j].y, pa[i].x - pa[j].x, pa[i].y - pa[j].y, 1f, pb[l], pb[k]) >= 0f) return true;
            return false;
        }

        static float SegmentDistanceSq(Vector2 p, Vector2 q, float x, float y)
        {
            float ex = q.x - p.x, ey = q.y - p.y, len = ex * ex + ey * ey;
            float t = len == 0f ? 0f : Math.Max(0f, Math.Min(1f, ((x - p.x) * ex + (y - p.y) * ey) / len));
            float dx = p.x + ex * t - x, dy = p.y + ey * t - y;
            return dx * dx + dy * dy;
        }
    }
}
