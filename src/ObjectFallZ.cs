/*
 * Holds a rigidbody asleep until a tap, or starts it at once if sleepOnStart is false. init sets a
 * bouncy, high-friction material, the start velocity and a random z spin. Each update then pushes
 * the body along +z and shrinks it with its distance from startZ. The object is deleted after a
 * positive lifeTime.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ObjectFallZ : TouchObject
{
	public float scaleVsDeep = 1;
	public Vector3 startSpeed = Vector2.zero;
	public float startRotationMin;
	public float startRotationMax;
	public bool sleepOnStart = true;
	public float lifeTime = -1;
	private bool started;
	private float startTime;
	private float startZ;

	void Start()
	{

	}

	void init()
	{
		collider.material = new PhysicMaterial();
		collider.material.staticFriction = 1;
		collider.material.dynamicFriction = 1;
		collider.material.bounciness = 1;
		startZ = transform.position.z;
		rigidbody.velocity = startSpeed;
		rigidbody.angularVelocity = new Vector3(0, 0, Random.Range(startRotationMin, startRotationMax));
		started = true;
		startTime = Time.time;
	}

	override protected void Update_This()
	{
		if(!started)
		{
			if(!sleepOnStart)
			{
				init();
			}
		}
		if(!started)
		{
			rigidbody.Sleep();
		}
		else
		{
			// Scaling the force by mass gives the same acceleration whatever the mass.
			rigidbody.AddForce(new Vector3(0, 0, rigidbody.mass*10));
			float d = Mathf.Abs(transform.position.z - startZ);		
			// With scaleVsDeep 1, a depth of 1 gives scale 0.5 and a depth of 3 gives 0.25.
			float scaleZ = 1.0f/(d*scaleVsDeep+1);	
			transform.localScale = Vector3.one * scaleZ;
		}
		// A lifeTime of zero or less means the object is never deleted.
		if(lifeTime > 0)
		{
			if(started)
			{
				if(Time.time - startTime > lifeTime) delete();
			}
		}
	}

	void OnCollisionEnter(Collision collision)
	{

	}

	override protected void onTapAction()
	{
		if(!started)
		{
			init();
		}
	}
}
