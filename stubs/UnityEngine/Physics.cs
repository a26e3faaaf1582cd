// A stand-in for the Unity engine: 2D physics with boxes and no rotation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 min { get { return center - size * 0.5f; } }
        public Vector3 max { get { return center + size * 0.5f; } }

        internal bool Overlaps(Bounds o)
        {
            return min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;

        public Bounds bounds { get { return At(transform.position); } }

        internal Bounds At(Vector2 position)
        {
            Vector2 size = ((BoxCollider2D)this).size;
            Vector3 scale = transform.localScale;
            return new Bounds(position, new Vector3(size.x * scale.x, size.y * scale.y, 0));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 normal;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        internal Vector2? m_last;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Adds the force straight to velocity and ignores mode, so every body acts as if its
            // mass were 1; Unity's impulse divides the force by the body's mass.
            velocity += force;
        }
    }

    public static class LayerMask
    {
        // The layers' names, set by the example; index is the layer.
        public static readonly string[] m_names = new string[32];

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(m_names, layerName);
        }
    }

    public static class Physics2D
    {
        static readonly bool[,] m_ignore = new bool[32, 32];
        static HashSet<(Collider2D, Collider2D)> m_touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            // Layers outside 0 to 31 are silently skipped here, while Unity throws an
            // ArgumentException for them.
            if (layer1 >= 0 && layer1 < 32 && layer2 >= 0 && layer2 < 32)
            {
                m_ignore[layer1, layer2] = m_ignore[layer2, layer1] = ignore;
            }
        }

        static bool Ignored(Collider2D a, Collider2D b)
        {
            return m_ignore[a.gameObject.layer, b.gameObject.layer];
        }

        static List<Collider2D> Colliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                list.AddRange(go.GetComponents<Collider2D>());
            }
            return list;
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            // The angle is ignored, so the box is always axis-aligned, unlike Unity, which rotates
            // it by angle degrees.
            Bounds box = new Bounds(point, size);
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.Overlaps(box))
                {
                    return c;
                }
            }
            return null;
        }

        // The nearest box along the ray; a ray that starts inside a box hits it at once.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            // Takes no layer mask, so a collider on Unity's Ignore Raycast layer can be hit here,
            // and only collider and normal are filled in, while Unity also sets point, distance
            // and fraction.
            Vector2 d = direction / direction.magnitude;
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (Collider2D c in Colliders())
            {
                Bounds b = c.bounds;
                float enter = 0f, exit = distance;
                Vector2 normal = d * -1f;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
                    if (Math.Abs(v) < 1e-9f)
                    {
                        miss = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2)
                    {
                        (t1, t2) = (t2, t1);
                    }
                    if (t1 > enter)
                    {
                        enter = t1;
                        normal = axis == 0 ? new Vector2(-Math.Sign(v), 0) : new Vector2(0, -Math.Sign(v));
                    }
                    exit = Math.Min(exit, t2);
                    miss = enter > exit;
                }
                if (!miss && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = c;
                    hit.normal = normal;
                }
            }
            return hit;
        }

        // After Update: bodies move by their velocity and are put back from solid colliders they
        // newly entered; pairs that begin to touch get their enter message.
        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D c in colliders)
            {
                Rigidbody2D body = c.GetComponent<Rigidbody2D>();
                if (body == null)
                {
                    continue;
                }
                Vector2 from = body.m_last ?? body.position;
                body.position += body.velocity * Engine.FRAME;
                body.velocity *= 1f / (1f + body.drag * Engine.FRAME);
                bool blocked = false;
                foreach (Collider2D other in colliders)
                {
                    if (other.gameObject == c.gameObject || Ignored(c, other) || !c.bounds.Overlaps(other.bounds))
                    {
                        continue;
                    }
                    touching.Add(other.m_id < c.m_id ? (other, c) : (c, other));
                    if (!c.isTrigger && !other.isTrigger && !c.At(from).Overlaps(other.bounds))
                    {
                        blocked = true;
                    }
                }
                if (blocked)
                {
                    body.position = from;
                }
                body.m_last = body.position;
            }
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                if (!m_touching.Contains((a, b)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
                        b.gameObject.SendMessage("OnTriggerEnter2D", a);
                    }
                    else
                    {
                        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            }
            m_touching = touching;
        }
    }
}
