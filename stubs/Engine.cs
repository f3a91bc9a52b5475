// Stand-in for the Unity engine's player loop: frames of 0.02 s of game time, the messages Unity sends to
// MonoBehaviours by name, coroutines, box-only 2D physics and scene loading. The host program calls Step and Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float frameTime = 0.02f, gravity = 9.81f, near = 0.001f;
        internal static int frame;
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // For the host: the live objects, in the order they were made.
        public static readonly List<GameObject> objects = new List<GameObject>();

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / frameTime); n > 0; n--)
            {
                Step();
            }
        }

        public static void Step()
        {
            frame++;
            List<MonoBehaviour> scripts = Live<MonoBehaviour>();
            // Here Awake runs on a script's first frame, just before Start; Unity calls it as soon
            // as the object is made or loaded.
            foreach (MonoBehaviour s in scripts.Where(s => !s.awoken))
            {
                s.awoken = true;
                Send(s, "Awake");
            }
            foreach (MonoBehaviour s in scripts.Where(s => !s.started))
            {
                s.started = true;
                Send(s, "Start");
            }
            scripts.ForEach(s => Send(s, "FixedUpdate"));
            Physics();
            scripts.ForEach(s => Send(s, "Update"));
            foreach (Coroutine c in routines.ToList())
            {
                if (routines.Contains(c) && Time.time + near >= c.due)
                {
                    c.Resume();
                }
            }
            TweenExtensions.Step();

            Input.keys.Clear();
            objects.RemoveAll(o => o.destroyed || SceneManager.next != null && !o.kept);
            routines.RemoveAll(c => !objects.Contains(c.owner.gameObject));
            if (SceneManager.next != null)
            {
                SceneManager.active = SceneManager.next;
                SceneManager.next = null;
                SceneManager.scenes[SceneManager.active]();
            }
        }

        static List<T> Live<T>()
        {
            return objects.Where(o => o.activeSelf && !o.destroyed).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        // Unity calls a message by name on a script of a live object, private or public; an IEnumerator it
        // returns runs as a coroutine.
        static void Send(MonoBehaviour script, string message, object argument = null)
        {
            MethodInfo m = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || script.gameObject.destroyed || !script.gameObject.activeSelf)
            {
                return;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { argument };
            if (m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
            {
                script.StartCoroutine(routine);
            }
        }

        // A body falls and moves by its velocity; a solid box under it stops its fall. Contacts with solid boxes
        // and overlaps with triggers are told to the scripts of both objects as they begin and end.
        static void Physics()
        {
            List<BoxCollider2D> boxes = Live<BoxCollider2D>();
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
            {
                BoxCollider2D box = body.GetComponent<BoxCollider2D>();
                Transform t = body.transform;
                float half = box.size.y / 2, bottom = t.position.y - half;
                body.velocity.y -= gravity * frameTime;
                t.position.x += body.velocity.x * frameTime;
                t.position.y += body.velocity.y * frameTime;
                foreach (BoxCollider2D other in boxes.Where(b => b != box))
                {
                    Vector3 p = t.position, q = other.transform.position;
                    bool across = Math.Abs(p.x - q.x) < (box.size.x + other.size.x) / 2;
                    float top = q.y + other.size.y / 2;
                    bool touch;
                    if (other.isTrigger)
                    {
                        touch = across && Math.Abs(p.y - q.y) < (box.size.y + other.size.y) / 2;
                    }
                    else
                    {
                        if (across && bottom >= top - near && p.y - half < top)
                        {
                            t.position.y = top + half;
                            body.velocity.y = 0;
                        }
                        touch = across && Math.Abs(t.position.y - half - top) < near;
                    }
                    if (touch != touching.Contains((box, other)))
                    {
                        Tell(box, other, touch);
                    }
                }
            }
        }

        static void Tell(BoxCollider2D box, BoxCollider2D other, bool touch)
        {
            if (touch)
            {
                touching.Add((box, other));
            }
            else
            {
                touching.Remove((box, other));
            }
            // Only Enter and Exit are sent, and Collision2D is empty here; Unity also sends Stay
            // messages every frame and fills in the contact.
            string message = (other.isTrigger ? "OnTrigger" : "OnCollision") + (touch ? "Enter2D" : "Exit2D");
            foreach (var (from, to) in new[] { (other, box), (box, other) })
            {
                object argument = other.isTrigger ? from : new Collision2D();
                to.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Send(s, message, argument));
            }
        }
    }
}
