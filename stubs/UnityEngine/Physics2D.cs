// Stand-in for Unity's 2D physics (UnityEngine.Rigidbody2D, Collider2D, BoxCollider2D, Physics2D): trigger messages from box
// overlaps; a non-kinematic body falls under gravity and comes to rest on the top of a non-trigger box below it; no other forces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public void WakeUp() { }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Vector2 Scale { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal Vector2 Center { get { return transform.position; } }
        /// <summary>Distance from the shape's edge to a point; 0 or less inside.</summary>
        internal abstract float Distance(Vector2 point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal Vector2 Half { get { Vector2 s = Scale; return new Vector2(size.x * s.x / 2f, size.y * s.y / 2f); } }
        internal override float Distance(Vector2 point)
        {
            Vector2 c = Center, h = Half;
            float dx = Math.Max(Math.Abs(point.x - c.x) - h.x, 0f), dy = Math.Max(Math.Abs(point.y - c.y) - h.y, 0f);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    public static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0f, -9.81f); // Unity's default
        static Dictionary<(int, int), (Collider2D, Collider2D)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        static Collider2D[] Active() { return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray(); }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            BoxCollider2D ba = (BoxCollider2D)a, bb = (BoxCollider2D)b;
            Vector2 c1 = ba.Center, c2 = bb.Center, h1 = ba.Half, h2 = bb.Half;
            return Math.Abs(c1.x - c2.x) <= h1.x + h2.x && Math.Abs(c1.y - c2.y) <= h1.y + h2.y;
        }

        /// <summary>Once per frame (the engine calls it): bodies fall and land, then OnTriggerEnter2D/Stay2D/Exit2D to both
        /// objects of each pair of which one is a trigger.</summary>
        internal static void Step()
        {
            Collider2D[] cols = Active().OrderBy(c => c.GetInstanceID()).ToArray();
            BoxCollider2D[] grounds = cols.OfType<BoxCollider2D>().Where(g => !g.isTrigger).ToArray();
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => !b.isKinematic))
            {
                body.velocity += gravity * Time.deltaTime;
                Vector3 from = body.transform.position, to = from + (Vector3)(body.velocity * Time.deltaTime);
                foreach (var ground in grounds.Where(g => g.gameObject != body.gameObject && Math.Abs(to.x - g.Center.x) <= g.Half.x))
                {
                    float top = ground.Center.y + ground.Half.y;
                    if (from.y >= top && to.y < top) { to.y = top; body.velocity = Vector2.zero; }
                }
                body.transform.position = to;
            }
            var before = touching;
            touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                    if (cols[i].gameObject != cols[j].gameObject && (cols[i].isTrigger || cols[j].isTrigger) && Overlap(cols[i], cols[j]))
                        touching[(cols[i].GetInstanceID(), cols[j].GetInstanceID())] = (cols[i], cols[j]);
            foreach (var pair in touching) Send(pair.Value, before.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in before) if (!touching.ContainsKey(pair.Key)) Send(pair.Value, "OnTriggerExit2D");
        }

        static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            if (pair.a && pair.a.gameObject.activeInHierarchy) pair.a.gameObject.SendMessage(message, pair.b, SendMessageOptions.DontRequireReceiver);
            if (pair.b && pair.b.gameObject.activeInHierarchy) pair.b.gameObject.SendMessage(message, pair.a, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>The active collider at the point; of several, the one with the lowest z.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Active().Where(c => c.Distance(point) <= 0f).OrderBy(c => c.transform.position.z).FirstOrDefault();
        }
    }
}
