/*
 * Breaks an object into its own hierarchy. Every object in it, the root included, loses its other
 * TouchObject scripts and gets an ObjectFallSimple. Each is then reparented to the top of the
 * hierarchy and pushed outward from this object's position with random speed, torque and lifetime.
 * Explosions are rate-limited by delay, and the collider is disabled after one when explodeOnTap
 * is set.
 */
using UnityEngine;
using System.Collections;

public class ObjectExplosionChilds : ObjectExplosion
{
    /// <summary>
    /// Builds a depth-first list with each object placed before its descendants. A null input gives
    /// null.
    /// </summary>
    ArrayList getChildList(GameObject obj)
    {
        ArrayList childs = null;

        if (obj != null)
        {
            childs = new ArrayList();
            childs.Add(obj);

            for (int i = 0; i < obj.transform.childCount; i++)
            {
                ArrayList childChild = getChildList(obj.transform.GetChild(i).gameObject);
                if (childChild != null)
                {
                    for (int j = 0; j < childChild.Count; j++)
                    {
                        childs.Add(childChild[j]);
                    }
                }
            }
        }
        return childs;
    }

    void clearObject(GameObject obj)
    {
        TouchObject[] scripts = obj.GetComponents<TouchObject>();
        if (scripts != null)
        {
            for (int i = 0; i < scripts.Length; i++)
            {
                // Spares this component, which sits on the root and is itself a TouchObject.
                if (scripts[i].GetInstanceID() != GetInstanceID())
                    Destroy(scripts[i]);
            }                   
        }
    }
    protected override void generatePieces(Vector3 srcPos)
    {
        ArrayList pieces = getChildList(gameObject);

        for (int i = 0; i < pieces.Count; i++)
        {
            GameObject obj = (GameObject)pieces[i];
            clearObject(obj);

            ObjectFallSimple ofs = obj.AddComponent<ObjectFallSimple>();

            if (spin == ObjectExplosion.SpinType.ROTATE)
                ofs.addTorque(getTorqueSpeed());

            // Setting the parent keeps the world position, so the direction below is still
            // measured from where the piece was.
            obj.transform.parent = getParent();

            Vector3 dir = (obj.transform.position - transform.position).normalized;
            // A piece at the centre, such as the root itself, gets a random XY direction instead
            // of a zero one.
            if (dir.magnitude == 0)
            {
                dir = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)).normalized;
            }
            // Speed is between half and full pieceSpeed, and lifetime varies by up to ±10%.
            ofs.addVelocity(dir * Random.Range(pieceSpeed / 2, pieceSpeed));
            ofs.spin = spin;
            ofs.lifeTime = pieceLifeTime*(1 + Random.Range(-0.1f, 0.1f));
            ofs.accelerationRate = 1000;
        }
    }
    protected override void explode(Vector3 pos)
    {
        // Rate limit: with delay 2, an explosion within 2 seconds of the last one is ignored.
        if (Time.time - tapTime >= delay)
        {
            tapTime = Time.time;
            createCrashSprite(transform.position);
            generatePieces(pos);
            if (explodeOnTap && collider != null)
                collider.enabled = false;
        }
    }
}
