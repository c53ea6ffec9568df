// Stand-in for Unity's physics (geometry only, no forces: box bounds, ray and sphere casts, trigger and collision
// messages), the main camera's one fixed screen mapping, and input as the host sets it. Plain: only what the
// game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Bounds follow only the position and ignore the transform's rotation and scale, unlike
        /// Unity, where a box collider turns and grows with them.
        /// </summary>
        internal Vector3 Min { get { return transform.position + center - size / 2; } }
        internal Vector3 Max { get { return transform.position + center + size / 2; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> mTouching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Only BoxCollider components are found here, so a collider of any other type is never hit
        /// or touched, unlike Unity.
        /// </summary>
        static IEnumerable<BoxCollider> Colliders(int layerMask)
        {
            return Engine.Live().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.mComponents.OfType<BoxCollider>()).Where(c => c.enabled && !c.mDestroyed);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (BoxCollider c in Colliders(layerMask))
            {
                // As in Unity, a collider that holds the ray's start isn't hit.
                float tMin = 0, tMax = maxDistance;
                bool hit = Vector3.Distance(Nearest(c, ray.origin), ray.origin) > 0;
                for (int axis = 0; axis < 3 && hit; axis++)
                {
                    float o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(c.Min, axis), hi = Get(c.Max, axis);
                    if (Math.Abs(d) < 1e-6f) { hit = o >= lo && o <= hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    tMin = Math.Max(tMin, Math.Min(t1, t2));
                    tMax = Math.Min(tMax, Math.Max(t1, t2));
                    hit = tMin <= tMax;
                }
                if (hit) hits.Add(new RaycastHit { collider = c, distance = tMin, point = ray.origin + ray.direction * tMin });
            }
            return hits.ToArray();
        }

        // With no distance to sweep, the colliders that the sphere touches.
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (BoxCollider c in Colliders(layerMask))
            {
                Vector3 nearest = Nearest(c, origin);
                if (Vector3.Distance(nearest, origin) <= radius) hits.Add(new RaycastHit { collider = c, point = nearest, distance = 0 });
            }
            return hits.ToArray();
        }

        // The point of the box nearest to p (p itself when inside).
        static Vector3 Nearest(BoxCollider c, Vector3 p)
        {
            Vector3 min = c.Min, max = c.Max;
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        // Each frame: OnTriggerEnter, then OnTriggerStay, for overlaps with a trigger; OnCollisionEnter otherwise.
        internal static void CheckTriggers()
        {
            // Any two overlapping boxes get messages with no Rigidbody needed, and pairs that stop
            // touching get no OnTriggerExit or OnCollisionExit, unlike Unity.
            BoxCollider[] all = Colliders(~0).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    BoxCollider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool first = !mTouching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string msg = first ? "OnTriggerEnter" : "OnTriggerStay";
                        Send(a, msg, b); Send(b, msg, a);
                    }
                    else if (first)
                    {
                        Send(a, "OnCollisionEnter", new Collision { collider = b });
                        Send(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            mTouching = now;
        }

        static void Send(Collider to, string msg, object arg)
        {
            foreach (MonoBehaviour m in to.gameObject.mComponents.OfType<MonoBehaviour>().ToArray())
                if (m.Live && !to.mDestroyed) Engine.Guard(() => Messages.Send(m, msg, arg));
        }
    }

    public class Camera : Behaviour
    {
        // The object tagged MainCamera, as in Unity.
        public static Camera main
        {
            get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); }
        }

        // One fixed linear map: 100 pixels a unit, the world's origin at the middle of a 1280x720 screen.
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x * 100 + 640, p.y * 100 + 360, p.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3((p.x - 640) / 100, (p.y - 360) / 100, p.z); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    // Set by the host: a finger on the screen (mirrored to the mouse position and its button, as on a phone).
    public static class Input
    {
        static List<Touch> mTouches = new List<Touch>();
        public static Vector3 mousePosition;

        public static int touchCount { get { return mTouches.Count; } }
        public static Touch GetTouch(int index) { return mTouches[index]; }
        /// <summary>
        /// The button name is ignored, so any touch set by the host counts as pressed, unlike
        /// Unity, which reads the named button.
        /// </summary>
        public static bool GetButton(string name) { return mTouches.Count > 0; }

        public static void SetTouch(float x, float y, TouchPhase phase)
        {
            // The phase stays as set until the host calls again, unlike Unity, which moves it on
            // each frame, for example from Began to Stationary.
            mTouches.Clear();
            mTouches.Add(new Touch { fingerId = 0, position = new Vector2(x, y), phase = phase });
            mousePosition = new Vector3(x, y, 0);
        }
        public static void Clear() { mTouches.Clear(); }
    }
}
