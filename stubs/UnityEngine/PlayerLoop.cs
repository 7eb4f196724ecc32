// Stand-in for the Unity engine: the frame loop that plays the engine's part (messages, physics, destroys).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        // The overlapping collider pairs of the last step, and whether the pair is a trigger one.
        static readonly Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // An object kept out of the scene, to be cloned by Instantiate as Unity clones a prefab.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.isPrefab = true;
            return prefab;
        }

        public static void Clear()
        {
            objects.Clear();
            destroyQueue.Clear();
            contacts.Clear();
            Time.time = 0;
            SceneManagement.SceneManager.LoadScene(0);
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // Start for new components, FixedUpdate, the physics step, Update, then destroyed objects leave.
        public static void Frame()
        {
            // Each frame runs FixedUpdate exactly once; Unity runs it zero or more times per
            // frame, as fixed time steps fall due.
            foreach (MonoBehaviour b in Running())
            {
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in Running().Where(b => b.started))
            {
                if (Runs(b))
                {
                    Send(b, "FixedUpdate", null);
                }
            }
            PhysicsStep();
            foreach (MonoBehaviour b in Running().Where(b => b.started))
            {
                if (Runs(b))
                {
                    Send(b, "Update", null);
                }
            }
            Time.time += Time.deltaTime;
            DestroyQueued();
        }

        internal static void Awake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake", null);
            }
        }

        static List<MonoBehaviour> Running()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        static bool Runs(MonoBehaviour b)
        {
            return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
        }

        internal static List<Collider> Colliders()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        static void PhysicsStep()
        {
            foreach (GameObject o in objects.Where(o => o.activeInHierarchy).ToList())
            {
                foreach (Rigidbody body in o.components.OfType<Rigidbody>())
                {
                    // Bodies move by velocity alone and pass through colliders, unlike Unity,
                    // whose solver applies gravity and pushes overlapping solid bodies apart.
                    o.transform.position += body.velocity * Time.deltaTime;
                }
                foreach (NavMeshAgent agent in o.components.OfType<NavMeshAgent>().Where(a => a.enabled && a.target.HasValue))
                {
                    Vector3 toGoal = agent.target.Value - o.transform.position;
                    float step = agent.speed * Time.deltaTime;
                    agent.desiredVelocity = toGoal.magnitude > step ? toGoal.normalized * agent.speed : Vector3.zero;
                    o.transform.position = toGoal.magnitude > step ? o.transform.position + agent.desiredVelocity * Time.deltaTime : agent.target.Value;
                }
            }

            List<Collider> colliders = Colliders();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    // Any two overlapping colliders make a contact here with no Rigidbody needed;
                    // Unity sends trigger and collision messages only when at least one of the
                    // pair has a Rigidbody.
                    if (Related(a.transform, b.transform) || !a.bounds.Intersects(b.bounds))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    bool isNew = !contacts.ContainsKey((a, b));
                    bool trigger = isNew ? a.isTrigger || b.isTrigger : contacts[(a, b)];
                    contacts[(a, b)] = trigger;
                    if (trigger)
                    {
                        if (isNew)
                        {
                            SendBoth(a, b, "OnTriggerEnter");
                        }
                        SendBoth(a, b, "OnTriggerStay");
                    }
                    else if (isNew)
                    {
                        // Solid pairs get only OnCollisionEnter, once when they first overlap;
                        // Unity also sends OnCollisionStay each step and OnCollisionExit when they
                        // part.
                        SendToScripts(a.gameObject, "OnCollisionEnter", new Collision(b));
                        SendToScripts(b.gameObject, "OnCollisionEnter", new Collision(a));
                    }
                }
            }
            foreach ((Collider, Collider) pair in contacts.Keys.Where(p => !touching.Contains(p)).ToList())
            {
                if (contacts[pair] && !pair.Item1.destroyed && !pair.Item2.destroyed)
                {
                    SendBoth(pair.Item1, pair.Item2, "OnTriggerExit");
                }
                contacts.Remove(pair);
            }
        }

        // The same object, or one the ancestor of the other.
        static bool Related(Transform a, Transform b)
        {
            for (Transform t = a; t != null; t = t.parent)
            {
                if (t == b)
                {
                    return true;
                }
            }
            for (Transform t = b.parent; t != null; t = t.parent)
            {
                if (t == a)
                {
                    return true;
                }
            }
            return false;
        }

        static void SendBoth(Collider a, Collider b, string message)
        {
            SendToScripts(a.gameObject, message, b);
            SendToScripts(b.gameObject, message, a);
        }

        static void SendToScripts(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
            {
                Send(b, message, argument);
            }
        }

        // The most derived declaration of that name, whatever its access.
        static void Send(Component target, string message, object argument)
        {
            if (!(target is MonoBehaviour))
            {
                return;
            }
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.SelectMany(t => Subtree(t.gameObject)));
        }

        static void DestroyQueued()
        {
            foreach (Object o in destroyQueue.ToList())
            {
                if (o is GameObject g)
                {
                    g.transform.Attach(null);
                    foreach (GameObject d in Subtree(g))
                    {
                        d.destroyed = true;
                        d.components.ForEach(c => c.destroyed = true);
                        objects.Remove(d);
                    }
                }
                else if (o is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            destroyQueue.Clear();
        }
    }
}
