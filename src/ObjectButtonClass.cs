/*
 * Base for toggle buttons. It provides no-op state accessors and a tap hook that subclasses
 * override.
 */
using UnityEngine;

public class ObjectButtonClass : TouchObject 
{
    public bool onAwakeOn;

    public virtual void SetState(bool on)
    {
    }
    public virtual bool GetState()
    {
        return false;
    }
    protected virtual void onTap()
    {
    }
}
