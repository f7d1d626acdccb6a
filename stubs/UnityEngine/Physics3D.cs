// Stand-in for the Unity engine: Rigidbody, joints, PhysicMaterial, Collision (state only, nothing is simulated).
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }

		/// <summary>Nothing is simulated: the force is not applied.</summary>
		public void AddForce(Vector3 force) { }
		public void Sleep() { }
		public void WakeUp() { }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
		public Vector3 axis { get; set; } = Vector3.right;
	}

	public class FixedJoint : Joint { }

	public class HingeJoint : Joint { }

	public class PhysicMaterial : Object
	{
		public float bounciness { get; set; }
		public float dynamicFriction { get; set; } = 0.6f;
		public float staticFriction { get; set; } = 0.6f;
	}

	/// <summary>A contact; the stand-in never raises collisions, but a host or test may hand one to OnCollisionEnter.</summary>
	public class Collision
	{
		public Collision(Collider collider) { this.collider = collider; }

		public Collider collider { get; private set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
