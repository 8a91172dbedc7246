// Stand-in for the Unity engine: a plain orthographic camera, ray casts against box colliders, and bodies
// and wheels that hold what the scripts and the host give them. There is no physics simulation.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic, one world unit to a pixel, centred on its transform, looking along +z.</summary>
    public class Camera : Behaviour
    {
        Vector3 Centre => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public Vector3 WorldToScreenPoint(Vector3 p) => p - transform.position + Centre;
        public Vector3 ScreenToWorldPoint(Vector3 p) => p + transform.position - Centre;
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>The nearest box, centred on its active object, that the ray crosses.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            foreach (var box in PlayerLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BoxCollider>()).Where(b => b != null))
            {
                float near = 0, far = float.MaxValue;
                for (int a = 0; a < 3; a++)
                {
                    float from = ray.origin[a] - box.transform.position[a], step = ray.direction[a], half = box.size[a] / 2;
                    if (step == 0)
                    {
                        if (Math.Abs(from) > half) far = -1;
                        continue;
                    }
                    float t1 = (-half - from) / step, t2 = (half - from) / step;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && (hit.collider == null || near < hit.distance)) hit = new RaycastHit { collider = box, distance = near };
            }
            return hit.collider != null;
        }
    }

    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public class Rigidbody : Component
    {
        public Vector3 velocity, centerOfMass;
        public float mass = 1;
        public RigidbodyInterpolation interpolation;
        public bool freezeRotation;
    }

    public class WheelCollider : Collider
    {
        public float motorTorque, brakeTorque, steerAngle, rpm;
    }

    public struct WheelHit { }

    public class Collision { }
}
