/*
 * Enables and disables the colliders of this object and its direct children, so the object can be
 * switched off or back on as a touch target. Blocking can happen at start, on a tap when
 * blockOnTap is set, or when messageToBlock arrives, and messageToUnblock turns the colliders back
 * on.
 */
using UnityEngine;

public class ObjectBlocker : TouchObject
{
    public bool blockOnAwake;

    public string messageToBlock;
    public string messageToUnblock;

	public bool blockOnTap;

	// Use this for initialization
	void Start ()
    {
        if (blockOnAwake)
        {
            setCollider(gameObject, false);
        }
    }
	
    /// <summary>
    /// Changes only the object itself and its immediate children. Grandchildren keep their collider
    /// state.
    /// </summary>
    void setCollider(GameObject obj, bool enabled)
    {
        if (obj.collider != null)
            obj.collider.enabled = enabled;

        for (int i = 0; i < obj.transform.childCount; i++)
        {
            GameObject childObj = obj.transform.GetChild(i).gameObject;
            if (childObj.collider != null)
                childObj.collider.enabled = enabled;
        }
    }
    protected override void onTapAction()
    {
        if(blockOnTap)
            if (collider != null) 
                setCollider(gameObject, false);
    }

    protected override void CatchMessage(string message)
    {
        // A null or empty message never matches, so blank message fields do nothing.
        if (message != null && message.Length > 0)
        {
            if (message == messageToBlock)
            {
                setCollider(gameObject, false);
            }
            if (message == messageToUnblock)
            {
                setCollider(gameObject, true);
            }
        }
    }
}
