// Stand-in for the Unity engine's physics: one plain step a frame. Bodies fall under gravity and
// move by their velocity; colliders are world-axis boxes; a solid contact pushes a body up out of
// what it stands on; trigger and collision Enter/Exit messages. Written from the callers, not
// Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // The velocity changes at once, using the frame's deltaTime; Unity holds the force
            // until its next physics step and scales a Force by the fixed timestep.
            velocity += mode == ForceMode.Impulse ? force / mass : force * Time.deltaTime / mass;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
                return null;
            }
        }
        internal virtual Vector3 Min { get { return transform.position; } }
        internal virtual Vector3 Max { get { return transform.position; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// The box stays aligned to the world axes and ignores the transform's rotation and scale;
        /// Unity's BoxCollider turns and scales with its transform.
        /// </summary>
        internal override Vector3 Min { get { return transform.position + center - size / 2; } }
        internal override Vector3 Max { get { return transform.position + center + size / 2; } }
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        internal static void Step()
        {
            foreach (Rigidbody body in Engine.Live<Rigidbody>().ToList())
                if (!body.isKinematic)
                {
                    if (body.useGravity) body.velocity += gravity * Time.deltaTime;
                    body.transform.position += body.velocity * Time.deltaTime;
                }
            List<Collider> colliders = Engine.Live<Collider>().Where(c => c.enabled).ToList();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
                    now.Add(Tuple.Create(a, b));
                }
            foreach (Tuple<Collider, Collider> pair in now)
                if (!pair.Item1.isTrigger && !pair.Item2.isTrigger) { PushUp(pair.Item1, pair.Item2); PushUp(pair.Item2, pair.Item1); }
            HashSet<Tuple<Collider, Collider>> before = touching;
            touching = now;
            foreach (Tuple<Collider, Collider> pair in now.Where(p => !before.Contains(p)).ToList()) Notify(pair, "Enter");
            foreach (Tuple<Collider, Collider> pair in before.Where(p => !now.Contains(p)).ToList()) Notify(pair, "Exit");
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
        }

        static void PushUp(Collider c, Collider under)
        {
            Rigidbody body = c.attachedRigidbody;
            if (body == null || body.isKinematic || under.attachedRigidbody == body) return;
            float depth = under.Max.y - c.Min.y;
            if (depth <= 0) return;
            body.transform.position += Vector3.up * depth;
            if (body.velocity.y < 0) body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
        }

        static bool Usable(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

        static void Notify(Tuple<Collider, Collider> pair, string phase)
        {
            if (!Usable(pair.Item1) || !Usable(pair.Item2)) return;
            bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
            foreach (Tuple<Collider, Collider> side in new[] { pair, Tuple.Create(pair.Item2, pair.Item1) })
            {
                Collider self = side.Item1, other = side.Item2;
                List<GameObject> receivers = new List<GameObject> { self.gameObject };
                Rigidbody body = self.attachedRigidbody;
                if (body != null && body.gameObject != self.gameObject) receivers.Add(body.gameObject);
                foreach (GameObject receiver in receivers)
                    foreach (Component c in receiver.components.ToList())
                    {
                        if (!receiver.activeInHierarchy) break;
                        if (trigger) Engine.Send(c, "OnTrigger" + phase, other);
                        else Engine.Send(c, "OnCollision" + phase, new Collision { collider = other });
                    }
            }
        }
    }
}
