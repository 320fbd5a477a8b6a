/*
 * Stand-in for the Unity engine's physics and navigation, kept plain: every collider is a sphere,
 * non-kinematic bodies move by their velocity, agents walk straight to their destination, and
 * overlapping pairs get the trigger and collision messages.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        public bool isKinematic;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode) =>
            linearVelocity += (mode == ForceMode.Impulse ? force : force * Time.deltaTime) / mass;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Engine.Live(Engine.objects).OfType<Collider>()
                .Where(c => Vector3.Distance(c.transform.position, position) < radius + c.radius).ToArray();

        internal static void Step(GameObject[] scene)
        {
            List<Component> live = Engine.Live(scene).ToList();
            foreach (Rigidbody body in live.OfType<Rigidbody>().Where(b => !b.isKinematic))
                body.transform.position += body.linearVelocity * Time.deltaTime;
            foreach (AI.NavMeshAgent agent in live.OfType<AI.NavMeshAgent>().Where(a => a.enabled && a.hasPath && !a.isStopped))
            {
                Vector3 way = agent.destination - agent.transform.position;
                float step = agent.speed * Time.deltaTime;
                agent.transform.position = way.magnitude <= step ? agent.destination : agent.transform.position + way.normalized * step;
            }

            Collider[] colliders = live.OfType<Collider>().ToArray();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    touching.Add((a, b));
                    bool was = contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger) Both(a, b, was ? "OnTriggerStay" : "OnTriggerEnter");
                    else if (!was)
                    {
                        // Solid pairs get only OnCollisionEnter here, with no Stay, no Exit and no
                        // pushing apart, and neither side needs a Rigidbody; Unity also sends
                        // OnCollisionStay and OnCollisionExit and reports contacts only where the
                        // pair includes a Rigidbody.
                        Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            foreach ((Collider a, Collider b) in contacts.Except(touching).ToList())
                if ((a.isTrigger || b.isTrigger) && a != null && b != null && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                    Both(a, b, "OnTriggerExit");
            contacts = touching;
        }

        private static void Both(Collider a, Collider b, string message)
        {
            Engine.Send(a.gameObject, message, b);
            Engine.Send(b.gameObject, message, a);
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public bool hasPath { get; private set; }
        public Vector3 destination { get; private set; }

        /// <summary>
        /// Here the path is set at once and true is always returned; in Unity the path can still be
        /// pending after this call, and a failed request returns false.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() => hasPath = false;
    }
}
