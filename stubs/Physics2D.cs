// A plain stand-in for the engine's 2D physics (UnityEngine's Rigidbody2D, joints and colliders),
// written from what the game's scripts call. It is not a physics engine: along x only, a
// Dynamic body whose wheel joint has its motor on moves at the motor's speed, and colliders
// touch while their extents along x overlap. Torque, rotation, gravity and y are not simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 centerOfMass;
        public Vector2 velocity;

        // Rotation is not simulated here.
        public void AddTorque(float torque) { }
    }

    public struct JointMotor2D
    {
        public float motorSpeed, maxMotorTorque;
    }

    public struct JointSuspension2D
    {
        public float frequency, dampingRatio;
    }

    public class WheelJoint2D : Behaviour
    {
        public JointMotor2D motor;
        public JointSuspension2D suspension;
        public bool useMotor;
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction, bounciness;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual float halfWidth => 0;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float halfWidth => radius;
    }

    /// <summary>A box, of which only the width counts here: the ground of a road piece, a pickup.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override float halfWidth => size.x / 2;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get; internal set; }
    }

    /// <summary>The fixed step: motors move their bodies, then contacts begin and end.</summary>
    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static bool Moving(Rigidbody2D body) => body != null && body.bodyType == RigidbodyType2D.Dynamic && body.gameObject.activeInHierarchy;

        internal static void Step(float seconds)
        {
            List<Component> active = EngineLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
            foreach (Rigidbody2D body in active.OfType<Rigidbody2D>().Where(Moving))
            {
                WheelJoint2D joint = body.gameObject.GetComponents<WheelJoint2D>().FirstOrDefault(j => j.useMotor);
                CircleCollider2D wheel = body.GetComponentInChildren<CircleCollider2D>();
                float speed = joint == null || wheel == null ? 0 : joint.motor.motorSpeed * Mathf.Deg2Rad * wheel.radius;
                body.velocity = new Vector2(speed, 0);
                body.transform.position += new Vector3(speed * seconds, 0, 0);
            }

            List<Collider2D> colliders = active.OfType<Collider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if ((Moving(bodyA) || Moving(bodyB)) && (bodyA == null || bodyA != bodyB) && Overlap(a, b))
                        now.Add((a, b));
                }
            foreach ((Collider2D a, Collider2D b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter2D", Contact(b));
                    Send(b, "OnCollisionEnter2D", Contact(a));
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching.Where(p => !now.Contains(p) && !p.Item1.isTrigger && !p.Item2.isTrigger).ToList())
            {
                Send(a, "OnCollisionExit2D", Contact(b));
                Send(b, "OnCollisionExit2D", Contact(a));
            }
            touching = now;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            float xa = a.transform.position.x, xb = b.transform.position.x;
            return xa + a.halfWidth > xb - b.halfWidth && xb + b.halfWidth > xa - a.halfWidth;
        }

        static Collision2D Contact(Collider2D other) =>
            new Collision2D { collider = other, transform = other.attachedRigidbody is Rigidbody2D body ? body.transform : other.transform };

        // To the collider's object and, when that differs, to the object of its body.
        static void Send(Collider2D receiver, string message, object argument)
        {
            var targets = new List<GameObject> { receiver.gameObject };
            if (receiver.attachedRigidbody is Rigidbody2D body && body.gameObject != receiver.gameObject)
                targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
                    EngineLoop.Send(script, message, argument);
        }
    }
}
