// A plain stand-in for Unity's frame loop, time, input and scene loading: only what src/ and example/ call.
// Engine.RunFrame is the host's call; Unity itself has no such member.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double time;
        }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static HashSet<GameObject> pendingDestroy = new HashSet<GameObject>();
        internal static int? pendingScene;
        static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        public static void RunFrame()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject obj in Scene())
            {
                foreach (Component component in obj.components)
                {
                    if (component is MonoBehaviour behaviour && behaviour.enabled)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start", null);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.enabled)
                {
                    Send(behaviour, "Update", null);
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner && routine.frame <= frame && Time.time >= routine.time)
                {
                    Resume(routine);
                }
            }
            // Contacts run after Update and coroutines here, while Unity's physics step comes
            // before Update. Only Enter messages are sent, with no Stay or Exit. No Rigidbody2D is
            // needed here, whereas Unity sends these messages only when one of the pair has one.
            Contacts();
            foreach (GameObject obj in pendingDestroy)
            {
                Kill(obj);
                if (obj.transform.parent is null)
                {
                    roots.Remove(obj);
                }
                else
                {
                    obj.transform.parent.children.Remove(obj.transform);
                }
            }
            pendingDestroy.Clear();
            routines.RemoveAll(routine => !routine.owner);
            if (pendingScene is int index)
            {
                pendingScene = null;
                roots.ForEach(Kill);
                roots.Clear();
                routines.Clear();
                touching.Clear();
                SceneManager.build(index);
            }
            Time.time += Time.deltaTime;
            frame++;
            Input.keysDown.Clear();
            Input.mouseDown = false;
        }

        // The active objects of the scene, parents before their children.
        internal static List<GameObject> Scene()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                Walk(root, found);
            }
            return found;
        }

        static void Walk(GameObject obj, List<GameObject> found)
        {
            if (obj.activeSelf)
            {
                found.Add(obj);
                foreach (Transform child in obj.transform.children)
                {
                    Walk(child.gameObject, found);
                }
            }
        }

        static void Kill(GameObject obj)
        {
            obj.destroyed = true;
            foreach (Component component in obj.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in obj.transform.children)
            {
                Kill(child.gameObject);
            }
        }

        // Calls a message by reflection; an exception from the script is logged and the loop goes on.
        static void Send(Component target, string message, object argument)
        {
            (Type, string) key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[key] = method;
            }
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        static void SendAll(GameObject obj, string message, object argument)
        {
            foreach (Component component in obj.components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    Send(component, message, argument);
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e.GetType().Name + ": " + e.Message);
                more = false;
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame + 1;
            routine.time = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        // First contacts of this frame between colliders whose layers are not ignored.
        static void Contacts()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject obj in Scene())
            {
                // Only the first Collider2D of each object takes part here. In Unity every
                // collider on an object makes contacts.
                Collider2D collider = obj.GetComponent<Collider2D>();
                if (collider != null)
                {
                    colliders.Add(collider);
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (Physics2D.ignored.Contains((a.gameObject.layer, b.gameObject.layer)) || !a.Touches(b)
                        || pendingDestroy.Contains(a.gameObject) || pendingDestroy.Contains(b.gameObject))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || touching.Contains((b, a)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendAll(a.gameObject, "OnTriggerEnter2D", b);
                        SendAll(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            }
            touching = now;
        }

        // Copies the object with its children and components; references inside the copy point at the copy.
        internal static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, parent, copies);
            foreach (Object obj in copies.Values)
            {
                if (obj is Component component && !(obj is Transform))
                {
                    for (Type type = obj.GetType(); type != typeof(Component); type = type.BaseType)
                    {
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object mapped))
                            {
                                field.SetValue(component, mapped);
                            }
                        }
                    }
                }
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    Component clone = component.Clone();
                    clone.gameObject = copy;
                    if (clone is MonoBehaviour behaviour)
                    {
                        behaviour.started = false;
                    }
                    copy.components.Add(clone);
                    copies[component] = clone;
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        internal static double time;

        // One frame is 0.02 s of scaled time.
        public static float deltaTime
        {
            // This is a fixed 0.02 s times timeScale, unlike Unity, where deltaTime is the
            // measured length of the last frame.
            get { return 0.02f * timeScale; }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode
    {
        F
    }

    // The host sets keys, keysDown (one frame), mouseDown (one frame) and mousePosition (screen pixels).
    public static class Input
    {
        public static HashSet<string> keys = new HashSet<string>();
        public static HashSet<string> keysDown = new HashSet<string>();
        public static bool mouseDown;
        public static Vector3 mousePosition;

        public static bool GetKey(string name)
        {
            return keys.Contains(name) || keysDown.Contains(name);
        }

        public static bool GetKeyDown(string name)
        {
            return keysDown.Contains(name);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(key.ToString().ToLowerInvariant());
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Any button other than 0 always gives false here, while Unity also reports 1 and 2 as
            // the right and middle buttons.
            return button == 0 && mouseDown;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static float Range(float min, float max)
        {
            // Max is never returned here, since NextDouble stays below 1. Unity's float Range can
            // return max.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// This draws nothing here, while Unity draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            // This only raises quitting here and returns to the caller. Unity's player closes the
            // application, and the editor ignores the call.
            quitting?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Stand-in for the build settings: the host builds the scene of each build index.
        public static Action<int> build;

        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}
