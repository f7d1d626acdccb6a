using UnityEngine;

/// <summary>
/// A piece that flies by its velocity, falls by accelerationRate, turns by its torque (ROTATE) or
/// faces its direction of flight (FOLLOW), and deletes itself after lifeTime seconds.
/// </summary>
public class ObjectFallSimple : ObjBase
{
	public float lifeTime = 10000000;
	public float accelerationRate = 0;
	public ObjectExplosion.SpinType spin = ObjectExplosion.SpinType.ROTATE;

	private Vector3 velocity = Vector3.zero;
	// Turn speed around z in radians per second, as a rigidbody's angular velocity.
	private float torque = 0;
	private float dTime = 0;

	public void addVelocity(Vector3 velocity)
	{
		this.velocity += velocity;
	}

	public void addTorque(float torque)
	{
		this.torque += torque;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		velocity += Vector3.down * accelerationRate * dt;
		transform.position += velocity * dt;

		switch (spin)
		{
		case ObjectExplosion.SpinType.ROTATE:
			transform.Rotate(Vector3.forward, torque * Mathf.Rad2Deg * dt);
			break;
		case ObjectExplosion.SpinType.FOLLOW:
			if (velocity.x != 0 || velocity.y != 0)
				transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg);
			break;
		}

		dTime += dt;
		if (dTime >= lifeTime)
		{
			delete();
		}
	}
}
