/*
 * Spawns particles from a Resources prefab, each with a random scale, a random Z rotation and a
 * home position inside the rectangle given by size. Every update moves each particle at constant
 * speed toward a random target within half the oscillation width of its home. A new target is
 * picked once the particle is within 5 units. A tap with a positive onTapForce retargets every
 * particle to a point at that distance from the centre, in the direction of its home. After
 * reaching it, the particle drifts near its home again.
 */
using UnityEngine;
using System.Collections;

public class ObjectCloud : TouchObject 
{
    public Vector2 size = Vector2.one;
    public float particleMinScale = 1;
    public float particleMaxScale = 1;

    public float particleMinRotation = 0;
    public float particleMaxRotation;
    public float particleOscillationWidth;
    public float particleOscillationTime = 1;
    public bool circleCollider = false;
    public string particleName;

    public int particlesNumber = 10;

    public float onTapForce = 0;

    ArrayList particles;
    ArrayList particlesTargets;
    ArrayList particlesBase;

	// Use this for initialization
    void Start()
    {
        particles = new ArrayList();
        particlesTargets = new ArrayList();
        particlesBase = new ArrayList();
        for (int i = 0; i < particlesNumber; i++)
        {
            GameObject prefab = Instantiate(Resources.Load(particleName)) as GameObject;

            // The scale is uniform between the minimum and maximum and applies equally on all
            // three axes.
            float scale = UnityEngine.Random.Range(particleMinScale, particleMaxScale);
            prefab.transform.localScale = Vector3.one * scale;

            prefab.transform.parent = transform;
            prefab.transform.localPosition = generatePosition();
            // The rotation fields are in degrees, as Rotate takes them.
            prefab.transform.Rotate(new Vector3(0, 0, 1), UnityEngine.Random.Range(particleMinRotation, particleMaxRotation));

            particles.Add(prefab);
            // Home positions are kept separately so that each new target stays centred on the home
            // while the particle wanders.
            particlesBase.Add(prefab.transform.localPosition);
            // generateTarget reads particlesBase at the same index, so the home must be added
            // first.
            particlesTargets.Add(generateTarget(i));
        }
    }
	
    Vector3 generatePosition()
    {
        Vector3 pos = Vector3.zero;

        // Homes are inset by half the oscillation width so that wandering stays inside size; for
        // example, size x 100 with width 20 gives x in -40..40.
        float maxX = size.x / 2 - particleOscillationWidth / 2;
        float maxY = size.y / 2 - particleOscillationWidth / 2;

        pos.x = UnityEngine.Random.Range(-maxX, maxX);
        pos.y = UnityEngine.Random.Range(-maxY, maxY);
        return pos;
    }
    Vector3 generateTarget(int n)
    {
        Vector3 pos = Vector3.zero;
        float r = particleOscillationWidth / 2;

        Vector3 basePos = (Vector3)particlesBase[n];
        pos.x = UnityEngine.Random.Range(basePos.x-r, basePos.x+r);
        pos.y = UnityEngine.Random.Range(basePos.y-r, basePos.y+r);

        return pos;
    }

    protected override void Update_This()
    {
        // The particle covers one oscillation width per oscillation time; for example, width 20
        // over 2 s gives 10 units per second.
        float speed = particleOscillationWidth / particleOscillationTime;

        for (int i = 0; i < particlesNumber; i++)
        {
            GameObject obj = (GameObject)particles[i];

            // Restarts each particle's legacy Animation whenever it stops, so it keeps repeating.
            if (obj.animation != null && !obj.animation.isPlaying)
            {
                obj.animation.Play();
            }

            Vector3 dV = ((Vector3)particlesTargets[i]) - obj.transform.localPosition;
            // Once within 5 units, a fresh target is chosen and the remaining distance is measured
            // to it.
            if (dV.magnitude <= 5)
            {
                particlesTargets[i] = generateTarget(i);

                dV = ((Vector3)particlesTargets[i]) - obj.transform.localPosition;
            }

            // The step has a fixed length each frame, whatever the distance to the target.
            dV = dV.normalized * speed * Time.deltaTime;
            obj.transform.localPosition += dV;
        }
    }

    bool inRange(Vector3 v)
    {
        bool result = false;

        if (Mathf.Abs(v.x) <= size.x / 2 && Mathf.Abs(v.y) <= size.y / 2)
            result = true;

        return result;
    }

    Vector3 getForcedTarget(int n, float force)
    {
        // The direction runs from the cloud centre to the home, scaled to force. A home exactly at
        // the centre normalizes to zero, so its target is the centre.
        return ((Vector3)particlesBase[n]).normalized * force;
    }

    protected override void onTapAction()
    {
        if (onTapForce > 0)
        {
            for (int i = 0; i < particlesNumber; i++)
            {
                particlesTargets[i] = getForcedTarget(i, onTapForce);
            }
        }
    }
}
