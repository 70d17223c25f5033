// Stand-in for the Unity engine, which is not rebuilt here: physics, rendering, animation and
// sound components hold the values that the scripts and the host set; no physics is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        // The stand-in's world is flat ground at y = 0.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 unit = direction * (1 / direction.magnitude);
            if (origin.y < 0 || unit.y >= 0 || origin.y / -unit.y > maxDistance)
            {
                return false;
            }
            hitInfo.point = origin + unit * (origin.y / -unit.y);
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public class Rigidbody : Component
    {
        public Vector3 centerOfMass;
        public Vector3 velocity;
    }

    public class Collider : Component
    {
    }

    // radius, suspensionDistance and rpm are set by the host, as the scene and physics would.
    public class WheelCollider : Collider
    {
        public float radius;
        public float rpm;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        public float suspensionDistance;
        public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1 };
        public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
    }

    public struct WheelFrictionCurve
    {
        public float stiffness;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material
    {
        public string name;
        public Color color;
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
    }

    public class AudioListener : Behaviour
    {
    }
}
