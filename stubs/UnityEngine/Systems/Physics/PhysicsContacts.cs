// Stand-in machinery (no Unity counterpart): the fixed physics step. Moves the rigidbodies, then finds the overlapping
// collider boxes and sends OnTriggerEnter/Stay/Exit(Collider) and OnCollisionEnter/Stay/Exit(Collision).
// Rules (the shared design's): any overlap where one collider is a trigger is a trigger pair; a collision pair (no
// trigger) needs a Rigidbody on at least one side; colliders of the same object or the same Rigidbody never pair. Each message goes to the
// collider's object and, when the Rigidbody is on another object, to that object too. A pair whose collider is destroyed,
// disabled or on an inactive object is dropped without an Exit message (as Unity does).
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsContacts
    {
        private struct Pair : System.IEquatable<Pair>
        {
            public readonly Collider a;
            public readonly Collider b;
            public readonly bool trigger;

            public Pair(Collider a, Collider b, bool trigger)
            {
                this.a = a;
                this.b = b;
                this.trigger = trigger;
            }

            public bool Equals(Pair other)
            {
                return ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b) && trigger == other.trigger;
            }

            public override bool Equals(object obj)
            {
                return obj is Pair && Equals((Pair)obj);
            }

            public override int GetHashCode()
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) * 31
                    + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b) + (trigger ? 1 : 0);
            }
        }

        // Pairs overlapping after the last step, in the order they were found.
        private static List<Pair> _current = new List<Pair>();

        internal static void Clear()
        {
            _current = new List<Pair>();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body != null && body.gameObject.activeInHierarchy)
                {
                    body.Step(dt);
                }
            }

            List<Pair> found = FindPairs();
            HashSet<Pair> previous = new HashSet<Pair>(_current);
            HashSet<Pair> now = new HashSet<Pair>(found);
            List<Pair> ended = new List<Pair>();
            foreach (Pair p in _current)
            {
                if (!now.Contains(p))
                {
                    ended.Add(p);
                }
            }
            _current = found;

            foreach (Pair p in found)
            {
                string stage = previous.Contains(p) ? "Stay" : "Enter";
                Send(p, stage);
            }
            foreach (Pair p in ended)
            {
                if (p.a.IsLive && p.b.IsLive)
                {
                    Send(p, "Exit");
                }
            }
        }

        private static List<Pair> FindPairs()
        {
            List<Collider> colliders = Physics.LiveColliders();
            int n = colliders.Count;
            Vector3[] mins = new Vector3[n];
            Vector3[] maxs = new Vector3[n];
            bool[] hasBox = new bool[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                hasBox[i] = colliders[i].TryGetWorldBox(out mins[i], out maxs[i]);
                bodies[i] = colliders[i].attachedRigidbody;
            }
            List<Pair> pairs = new List<Pair>();
            for (int i = 0; i < n; i++)
            {
                if (!hasBox[i])
                {
                    continue;
                }
                for (int j = i + 1; j < n; j++)
                {
                    if (!hasBox[j] || !PhysicsMath.BoxesOverlap(mins[i], maxs[i], mins[j], maxs[j]))
                    {
                        continue;
                    }
                    Rigidbody bi = bodies[i];
                    Rigidbody bj = bodies[j];
                    if ((bi != null && ReferenceEquals(bi, bj)) || colliders[i].gameObject == colliders[j].gameObject)
                    {
                        continue;
                    }
                    bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
                    bool counts = trigger || bi != null || bj != null;
                    if (counts)
                    {
                        pairs.Add(new Pair(colliders[i], colliders[j], trigger));
                    }
                }
            }
            return pairs;
        }

        private static void Send(Pair p, string stage)
        {
            if (p.trigger)
            {
                SendTo(p.a, "OnTrigger" + stage, p.b);
                SendTo(p.b, "OnTrigger" + stage, p.a);
            }
            else
            {
                SendTo(p.a, "OnCollision" + stage, new Collision(p.b, Velocity(p.a) - Velocity(p.b)));
                SendTo(p.b, "OnCollision" + stage, new Collision(p.a, Velocity(p.b) - Velocity(p.a)));
            }
        }

        private static Vector3 Velocity(Collider c)
        {
            Rigidbody body = c != null ? c.attachedRigidbody : null;
            return body != null ? body.velocity : Vector3.zero;
        }

        // To the collider's object, and to its Rigidbody's object when that is another one. Skipped once either side
        // has gone (an earlier message may destroy or disable it).
        private static void SendTo(Collider receiver, string message, object argument)
        {
            Collider other = argument as Collider;
            if (other == null && argument is Collision)
            {
                other = ((Collision)argument).collider;
            }
            if (!receiver.IsLive || other == null || !other.IsLive)
            {
                return;
            }
            GameObject own = receiver.gameObject;
            own.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = receiver.attachedRigidbody;
            if (body != null && receiver.IsLive && body.gameObject != own)
            {
                body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
