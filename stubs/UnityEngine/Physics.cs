// Stand-in for the Unity engine's physics components. Physics is not rebuilt: a Rigidbody moves by its velocity in
// each fixed step, and the host sends collisions and triggers (OnCollisionEnter, OnTriggerEnter) by SendMessage.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        [SerializeField] Vector3 _velocity;

        public Vector3 velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 normal, Collider thisCollider)
        {
            this.normal = normal;
            this.thisCollider = thisCollider;
        }

        public Vector3 normal { get; }
        public Collider thisCollider { get; }
    }

    public class Collision
    {
        public Collision(Vector3 relativeVelocity, ContactPoint[] contacts, Collider collider)
        {
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts;
            this.collider = collider;
        }

        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
        /// <summary>The other object's collider.</summary>
        public Collider collider { get; }
    }
}
