// Stand-in for the Unity engine: input set by the host, an orthographic camera looking straight
// down, ray casts against sphere colliders, and the log.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The host sets these for one frame; the loop clears all but the mouse position after it.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<string> buttonsDown = new HashSet<string>();
        public static bool mouseDown, mouseHeld;
        public static float scroll;

        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;

        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;

        internal static void Clear()
        {
            buttonsDown.Clear();
            mouseDown = mouseHeld = false;
            scroll = 0;
        }
    }

    /// <summary>
    /// Screen x runs along world x and screen y along world z, over a screen of 800 by 600 pixels
    /// whose height spans twice the orthographic size.
    /// </summary>
    public class Camera : Component
    {
        const float width = 800, height = 600;
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        float UnitsPerPixel => 2 * orthographicSize / height;

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3((position.x - width / 2) * UnitsPerPixel, -position.z, (position.y - height / 2) * UnitsPerPixel);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / UnitsPerPixel + width / 2, offset.z / UnitsPerPixel + height / 2, -offset.y);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), new Vector3(0, -1, 0));
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public class SphereCollider : Component
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active collider along the ray (whose direction has length 1).
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (SphereCollider sphere in Object.FindObjectsOfType<SphereCollider>())
            {
                Vector3 offset = ray.origin - (sphere.transform.position + sphere.center);
                float along = Vector3.Dot(offset, ray.direction);
                float square = along * along - Vector3.Dot(offset, offset) + sphere.radius * sphere.radius;
                if (square < 0)
                {
                    continue;
                }
                float root = (float)System.Math.Sqrt(square);
                float distance = -along - root >= 0 ? -along - root : -along + root;
                if (distance >= 0 && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.transform = sphere.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }
}
