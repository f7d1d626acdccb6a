/*
 * A button with two or more states that shows the current state by loading the Resources prefab
 * named after it and parenting it under the button. A tap moves the state index on cyclically,
 * deletes the old visual and spawns the next one. SetState and GetState map that index to on and
 * off, and any index above zero counts as pressed.
 */
using UnityEngine;

public class ObjectButton : ObjectButtonClass
{
    public string[] stateNames = { "off", "on" };

    GameObject state;
    int stateNum = 0;

    // Use this for initialization
    void Awake()
    {
        // A first child already present is treated as a placeholder visual and removed before
        // state 0 is spawned.
        if (transform.childCount > 0)
        {
            state = transform.GetChild(0).gameObject;
        }
        if (state != null)
        {
            deleteState(state);
        }
        state = getState(0);
    }

    protected override void onTapAction()
    {
        updateState();
        onTap();
    }
    void updateState()
    {
        stateNum++;
        // The index wraps around, so with the default two names it goes 0 → 1 → 0.
        if (stateNum >= stateNames.Length)
        {
            stateNum = 0;
        }
        deleteState(state);
        state = getState(stateNum);
    }
    GameObject getState(int n)
    {
        GameObject state = null;
        string stateName = stateNames[n];

        // If no prefab has that name, null is returned and the button shows nothing for that
        // state.
        GameObject prefab = Resources.Load(stateName) as GameObject;
        if (prefab != null)
        {
            state = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
            state.transform.parent = gameObject.transform;
        }
        return state;
    }

    public bool isPressed()
    {
        bool state = false;
        if (stateNum > 0)
            state = true;

        return state;
    }

    void deleteState(GameObject obj)
    {
        ObjBase.Delete(obj);
    }
    public override void SetState(bool on)
    {
        if (on != isPressed())
        {
            if (on)
            {
                // Sets the index one below the target because updateState increments before
                // spawning. So 0 becomes 1 (on), and -1 becomes 0 (off).
                stateNum = 0;
            }
            else
            {
                stateNum = -1;
            }
            updateState();
        }
    }

    public override bool GetState()
    {
        return isPressed();
    }
}
