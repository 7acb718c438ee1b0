// Stand-in for the Unity engine's own part (UnityEngine): the scene's objects and the frame loop that
// calls the components' messages, steps the physics and runs the coroutines, as Unity does.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class PlayerLoop
    {
        public static List<GameObject> objects = new();
        internal static Dictionary<string, Object> prefabs = new();
        internal static Dictionary<GameObject, float> destroys = new();
        internal static List<Routine> routines = new();
        internal static HashSet<KeyCode> keys = new();
        internal static float time;
        static int frame;
        static HashSet<MonoBehaviour> awoken = new(), live = new(), started = new();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float time;
        }

        // Empties the scene for the next one; what was enabled gets OnDisable, as when Unity unloads
        // a scene.
        public static void Clear()
        {
            objects.Clear();
            Sync();
            prefabs.Clear();
            destroys.Clear();
            routines.Clear();
            keys.Clear();
            awoken.Clear();
            started.Clear();
            time = 0;
        }

        // A prefab is not in the scene and gets no calls; Resources.Load hands it out by its path.
        public static void Register(string path, GameObject prefab)
        {
            objects.RemoveAll(o => Under(o.transform, prefab.transform));
            prefabs[path] = prefab;
        }

        // The key is up in the next frame.
        public static void Press(KeyCode key) { keys.Add(key); }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                frame++;
                time += Time.deltaTime;
                Sync();
                Send("FixedUpdate");
                foreach (GameObject o in objects.ToList())
                {
                    Rigidbody2D body = o.GetComponent<Rigidbody2D>();
                    if (body == null)
                        continue;
                    // A body that is switched off leaves the simulation and loses its velocity.
                    if (!o.activeInHierarchy)
                        body.velocity = new Vector2(0, 0);
                    else
                    {
                        body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                        o.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Time.deltaTime;
                    }
                }
                Send("Update");
                foreach (Routine r in routines.ToList())
                    if (routines.Contains(r) && r.frame <= frame && r.time <= time)
                        Step(r);
                foreach (GameObject o in destroys.Where(d => d.Value <= time).Select(d => d.Key).ToList())
                {
                    destroys.Remove(o);
                    o.transform.SetParent(null);
                    objects.RemoveAll(g => Under(g.transform, o.transform));
                }
                keys.Clear();
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        // Runs the coroutine to its next yield: after null it goes on in the next frame, after
        // WaitForEndOfFrame at the end of this one, after WaitForSeconds once that much time has passed.
        static void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = r.body.Current is WaitForEndOfFrame ? frame : frame + 1;
            r.time = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        // Awake and OnEnable in the order the components were added, all of them before any Start;
        // OnDisable for what was switched off, disabled or destroyed.
        static void Sync()
        {
            foreach (MonoBehaviour b in live.ToList())
                if (!objects.Contains(b.gameObject) || !b.gameObject.activeInHierarchy || !b.enabled)
                {
                    live.Remove(b);
                    Send(b, "OnDisable");
                }
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour b in all)
            {
                if (awoken.Add(b))
                    Send(b, "Awake");
                if (b.enabled && live.Add(b))
                    Send(b, "OnEnable");
            }
            foreach (MonoBehaviour b in all)
                if (b.enabled && started.Add(b))
                    Send(b, "Start");
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.enabled && started.Contains(b))
                    Send(b, message);
        }

        static void Send(MonoBehaviour b, string message)
        {
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static bool Under(Transform t, Transform root)
        {
            return t == root || t.parent != null && Under(t.parent, root);
        }
    }
}
