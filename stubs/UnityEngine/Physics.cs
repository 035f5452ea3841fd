// Stand-in for Unity: 2D bodies, joints and colliders that hold the values the scripts give them.
// Nothing simulates, moves, collides or falls; forces only change a body's velocities.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// In Unity, forces are collected and applied in the next physics step, scaled by the fixed
    /// time step; this stub changes the velocity at once and uses Time.deltaTime for Force mode.
    /// </summary>
    public enum ForceMode2D { Force, Impulse }

    public enum RigidbodyType2D { Dynamic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float gravityScale { get; set; } = 1;
        public bool freezeRotation { get; set; }
        public RigidbodyType2D bodyType { get; set; }

        /// <summary>Velocity changes by force / mass, times the fixed step for a Force.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Static)
                velocity += force * Share(mode);
        }

        /// <summary>The force is first turned by the body's own angle.</summary>
        public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            double a = transform.eulerAngles.z * System.Math.PI / 180;
            float cos = (float)System.Math.Cos(a), sin = (float)System.Math.Sin(a);
            AddForce(new Vector2(force.x * cos - force.y * sin, force.x * sin + force.y * cos), mode);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Static && !freezeRotation)
                angularVelocity += torque * Share(mode);
        }

        float Share(ForceMode2D mode) => (mode == ForceMode2D.Force ? Time.deltaTime : 1) / mass;
    }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
    }

    public struct JointAngleLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    public class Joint2D : Behaviour { }

    public class HingeJoint2D : Joint2D
    {
        public bool useMotor { get; set; }
        public JointMotor2D motor { get; set; }
        public bool useLimits { get; set; }
        public JointAngleLimits2D limits { get; set; }
    }

    public class SpringJoint2D : Joint2D { }

    public class DistanceJoint2D : Joint2D
    {
        public float distance { get; set; }
    }

    public class SliderJoint2D : Joint2D { }

    public class WheelJoint2D : Joint2D
    {
        public JointMotor2D motor { get; set; }
    }

    public class Collider2D : Behaviour { }

    /// <summary>A box of that size centred on its object.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; set; }
        public Vector2 relativeVelocity { get; set; }
    }

    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        /// <summary>The enabled box colliders on active objects in the mask that overlap the circle.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> hits = new List<Collider2D>();
            // This stub tests only objects that have a BoxCollider2D, and treats each as an
            // axis-aligned box that ignores rotation and scale; Unity tests every 2D collider
            // shape with its full transform.
            foreach (GameObject o in Engine.objects)
            {
                BoxCollider2D box = o.GetComponent<BoxCollider2D>();
                if (box == null || !box.enabled || !o.activeInHierarchy || (layerMask & (1 << o.layer)) == 0)
                    continue;
                Vector2 centre = o.transform.position;
                float dx = System.Math.Max(System.Math.Abs(point.x - centre.x) - box.size.x / 2, 0);
                float dy = System.Math.Max(System.Math.Abs(point.y - centre.y) - box.size.y / 2, 0);
                if (dx * dx + dy * dy <= radius * radius)
                    hits.Add(box);
            }
            return hits.ToArray();
        }
    }
}
