// Stand-in for Unity's 2D physics (UnityEngine.Rigidbody2D, Collider2D, BoxCollider2D, Physics2D): trigger messages from box overlaps, no forces.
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
        static Dictionary<(int, int), (Collider2D, Collider2D)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        static Collider2D[] Active() { return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray(); }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            BoxCollider2D ba = (BoxCollider2D)a, bb = (BoxCollider2D)b;
            Vector2 c1 = ba.Center, c2 = bb.Center, h1 = ba.Half, h2 = bb.Half;
            return Math.Abs(c1.x - c2.x) <= h1.x + h2.x && Math.Abs(c1.y - c2.y) <= h1.y + h2.y;
        }

        /// <summary>Once per frame (the engine calls it): OnTriggerEnter2D/Stay2D/Exit2D to both objects of each pair.</summary>
        internal static void Step()
        {
            Collider2D[] cols = Active().OrderBy(c => c.GetInstanceID()).ToArray();
            var before = touching;
            touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                    if (cols[i].gameObject != cols[j].gameObject && Overlap(cols[i], cols[j]))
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
