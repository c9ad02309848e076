// A plain stand-in for Unity's camera, renderer, animator, audio, 2D physics and UI: only what src/ and
// example/ call. Nothing is drawn or heard; each keeps the state that the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Orthographic, on a screen of 2000 x 1000 pixels: 100 pixels a unit at orthographicSize 5.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float pixelsPerUnit = 1000 / 2f / orthographicSize;
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x - 1000) / pixelsPerUnit, center.y + (position.y - 500) / pixelsPerUnit, center.z + position.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Vector2 size;
        public int sortingOrder;
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools;

        public void SetBool(string name, bool value)
        {
            // Made on first use, so that copies of a prefab do not share one.
            bools ??= new Dictionary<string, bool>();
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools != null && bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    // A box of the given size around its object.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal bool Touches(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Mathf.Abs(a.x - b.x) * 2 <= size.x + other.size.x && Mathf.Abs(a.y - b.y) * 2 <= size.y + other.size.y;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public Transform transform
        {
            get { return collider.transform; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return !(hit.collider is null);
        }
    }

    public static class Physics2D
    {
        internal static HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        // The nearest collider on the mask's layers that the segment crosses.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            RaycastHit2D nearest = new RaycastHit2D();
            float nearestPart = float.MaxValue;
            Vector2 line = end - start;
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                Vector2 center = collider.transform.position;
                float enter = 0, leave = 1;
                if ((layerMask & 1 << collider.gameObject.layer) != 0
                    && Clip(start.x, line.x, center.x - collider.size.x / 2, center.x + collider.size.x / 2, ref enter, ref leave)
                    && Clip(start.y, line.y, center.y - collider.size.y / 2, center.y + collider.size.y / 2, ref enter, ref leave)
                    && enter < nearestPart)
                {
                    nearestPart = enter;
                    nearest = new RaycastHit2D { collider = collider, distance = enter * line.magnitude };
                }
            }
            return nearest;
        }

        // Narrows the part [enter, leave] of the segment to where it lies between min and max on one axis.
        static bool Clip(float start, float length, float min, float max, ref float enter, ref float leave)
        {
            if (length == 0)
            {
                return start >= min && start <= max;
            }
            float a = (min - start) / length, b = (max - start) / length;
            enter = Math.Max(enter, Math.Min(a, b));
            leave = Math.Min(leave, Math.Max(a, b));
            return enter <= leave;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    // A click calls onClick, which the scene sets.
    public class Button : Behaviour
    {
        public Action onClick;
    }
}
