/*
 * Builds a hanging chain at load time. It instantiates chainsNumber links from Resources below
 * this object, alternating two prefab names, nests each link under the previous one, and gives
 * each a body setup and a HingeJoint. Each hinge is connected to the next link's body. Finally the
 * core object is moved below the bottom link and hung from that link's hinge. The core object is
 * whatever was this object's last child before any links were added.
 */
using UnityEngine;
using System.Collections;

public class ObjectChains : ObjBase
{
    public int chainsNumber = 3;
    public float chainMass = 0.01f;
    public float chainDistance = 10;
    public string chainName1 = "chain1";
    public string chainName2 = "chain2";

    GameObject coreObject;
    GameObject chainLast;

    /// <summary>
    /// Links in creation order with the top first. AttachCoreObject reads the last one.
    /// </summary>
    ArrayList chains = new ArrayList();

    void initChains()
    {
        chainLast = this.gameObject;
        for (int i = 0; i < chainsNumber; i++)
        {
            Vector3 pos = chainLast.transform.position;
            // Each link sits chainDistance below the previous one's world position; for example, 3
            // links at distance 10 sit 10, 20 and 30 units under this object.
            pos.y += (-1)*(chainDistance);
            Quaternion rot = chainLast.transform.rotation;

            string name = chainName2;
            // i - 2*floor(i/2) is i mod 2, so even indices use chainName1 and odd indices use
            // chainName2.
            if (i - 2*(Mathf.Floor(i/2)) == 0)
            {
                name = chainName1;
            }

            GameObject obj = Instantiate(Resources.Load(name), pos, rot) as GameObject;
            obj.transform.parent = chainLast.transform;

            obj.gameObject.AddComponent<HingeJoint>();

            obj.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			// The top link is also frozen in X and Y so the chain hangs from a fixed point. The
			// other links move in the XY plane and rotate only about Z.
			if(i==0)
			{
				obj.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			}
            obj.rigidbody.mass = chainMass;
            obj.rigidbody.useGravity = true;


            // Only connects when the previous object has a hinge. For the first link, that
            // previous object is this object itself.
            if (chainLast.hingeJoint != null)
            {
                HingeJoint joint = chainLast.hingeJoint;
                joint.connectedBody = obj.rigidbody;

                pos = obj.transform.localPosition;
                // The anchor is the new link's position relative to the previous link, which is
                // where the new link hangs. The Z axis makes it swing in the screen plane.
                joint.anchor = obj.transform.localPosition;
                joint.axis = new Vector3(0, 0, 1);
            }
            chainLast = obj;

            chains.Add(obj);
        }
    }
	
	/// <summary>
	/// A variant of initChains that adds a FixedJoint to each link and wires it through the
	/// setRigidBody and connectObjects helpers.
	/// </summary>
	void initChains2()
	{
		chainLast = this.gameObject;
        for (int i = 0; i < chainsNumber; i++)
        {
            Vector3 pos = chainLast.transform.position;
            pos.y -= (chainDistance);
            Quaternion rot = chainLast.transform.rotation;

            string name = chainName2;
            if (i - 2*(Mathf.Floor(i/2)) == 0)
            {
                name = chainName1;
            }

            GameObject obj = Instantiate(Resources.Load(name), pos, rot) as GameObject;
            obj.transform.parent = chainLast.transform;
			
            obj.gameObject.AddComponent<FixedJoint>();
			setRigidBody(obj, chainMass, i);
            connectObjects(chainLast, obj);

            chainLast = obj;
            chains.Add(obj);
        }
	}
	/// <summary>
	/// Adds a Rigidbody when one is missing. A zeroIndex of 0 freezes all position and rotation;
	/// any other value allows XY motion and Z rotation.
	/// </summary>
	void setRigidBody(GameObject obj, float mass, int zeroIndex)
	{
		if(obj.rigidbody==null)
		{
			obj.AddComponent<Rigidbody>();				
		}
		Rigidbody rb = obj.rigidbody;

		rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		if(zeroIndex==0)
		{
			rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		}
		rb.mass = mass;
		rb.useGravity = true;
	}
	
	void connectObjects(GameObject mainObj, GameObject slaveObj)
	{
        // Nothing is connected unless mainObj has a HingeJoint; a FixedJoint alone is left
        // unwired.
        if (mainObj.GetComponent<HingeJoint>() != null)
        {
            HingeJoint joint = mainObj.GetComponent<HingeJoint>();

			joint.connectedBody = slaveObj.rigidbody;
			joint.anchor = slaveObj.transform.localPosition;
			joint.axis = new Vector3(0, 0, 1);
        }
	}

    /// <summary>
    /// Puts the core object one link-height below the bottom link, gives it a body if it lacks one,
    /// and connects it to the bottom link's hinge. At least one link must exist.
    /// </summary>
    void AttachCoreObject()
    {
        GameObject botChain = (GameObject)chains[chains.Count - 1];

        Vector3 chainPos = botChain.transform.position;

        coreObject.transform.position = new Vector3(chainPos.x, chainPos.y - getObjSize(botChain).y, chainPos.z);

        if (coreObject.rigidbody == null)
        {
            setRigidBody(coreObject, chainMass, 1);
        }
		botChain.hingeJoint.connectedBody = coreObject.rigidbody;
    }

    GameObject getCoreObject()
    {
        // Must run before the links are created, because the first link also becomes a child and
        // would otherwise be the last one.
        return transform.GetChild(transform.childCount - 1).gameObject;
    }

    Vector2 getObjSize(GameObject obj)
    {
        Vector3 objScale = obj.transform.localScale;
        Vector2 resSize = new Vector2(objScale.x, objScale.y);
        Sprite2D spr = obj.GetComponent<Sprite2D>();
        // Without a Sprite2D, the size falls back to the x and y of the local scale.
        if (spr != null)
            resSize = spr.Size;

        return resSize;
    }

	// Use this for initialization
	void Awake ()
    {
        coreObject = getCoreObject();

        print(coreObject.ToString());
        initChains();
        AttachCoreObject();
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
