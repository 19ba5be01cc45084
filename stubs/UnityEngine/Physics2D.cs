// Stand-in for UnityEngine's 2D physics: box colliders whose overlaps, checked each fixed step,
// send OnTriggerEnter2D / OnTriggerExit2D to the scripts of both objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; } = Vector2.zero;

        internal virtual Rect WorldBounds()
        {
            var center = transform.TransformPoint(offset);
            return new Rect(center.x, center.y, 0f, 0f);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Rect WorldBounds()
        {
            var center = transform.TransformPoint(offset);
            var corner = transform.TransformPoint(offset + size * 0.5f) - center;
            float width = Mathf.Abs(corner.x) * 2f;
            float height = Mathf.Abs(corner.y) * 2f;
            return new Rect(center.x - width / 2f, center.y - height / 2f, width, height);
        }
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Simulate(float step)
        {
            var colliders = Engine.Components.OfType<Collider2D>()
                .Where(c => c.IsAlive && c.enabled && c.gameObject.activeInHierarchy).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    // Any pair with a trigger counts, and no Rigidbody2D is needed. Unity sends 2D
                    // trigger messages only when one of the two colliders has a Rigidbody2D. This
                    // stub never sends OnCollision*2D messages.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlaps(a.WorldBounds(), b.WorldBounds()))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach (var pair in _contacts.Where(p => !touching.Contains(p)).ToList())
            {
                _contacts.Remove(pair);
                Send(pair, "OnTriggerExit2D");
            }
            // Pairs that keep touching get no OnTriggerStay2D here, unlike Unity, which sends it
            // on each step they stay in contact.
            foreach (var pair in touching.Where(p => !_contacts.Contains(p)).ToList())
            {
                _contacts.Add(pair);
                Send(pair, "OnTriggerEnter2D");
            }
        }

        private static bool Overlaps(Rect a, Rect b)
        {
            return a.xMin <= b.xMax && b.xMin <= a.xMax && a.yMin <= b.yMax && b.yMin <= a.yMax;
        }

        private static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            SendTo(pair.a, pair.b, message);
            SendTo(pair.b, pair.a, message);
        }

        private static void SendTo(Collider2D self, Collider2D other, string message)
        {
            if (!self.IsAlive)
            {
                return;
            }
            foreach (var script in self.gameObject.GetComponents<MonoBehaviour>())
            {
                Engine.SendMessage(script, message, other);
            }
        }

        internal static void Reset()
        {
            _contacts.Clear();
        }
    }
}
