/*
 * A multi-state button that swaps the picture on its SpriteTextureMap2D to the name of the current
 * state. Taps and messageToSwitch move the state on cyclically. Messages made of onTapMessage plus
 * "-ON" or "-OFF" set the state directly. messageToReset returns to state 0 and re-enables
 * tapping.
 */
using UnityEngine;

public class ObjectButtonSprite : TouchObject
{
    public string[] stateNames = { "off", "on" };
    public string messageToSwitch;
    public string messageToReset;

    public bool blockOnSwitch;

    int stateNum = 0;
    SpriteTextureMap2D spr;

    // Use this for initialization
    void Awake()
    {
        spr = gameObject.GetComponent<SpriteTextureMap2D>();
    }

    void Start()
    {
        Reset();
    }
    public void Reset()
    {
        setState(0);
        enabled = true;
    }

    /// <summary>
    /// With blockOnSwitch, the first tap advances the state and then disables the component. Later
    /// taps are ignored until Reset runs.
    /// </summary>
    protected override void onTapAction()
    {
        if (enabled)
        {
            updateState();
        }
        if (blockOnSwitch)
        {
            enabled = false;
        }
    }
	
	void updateState()
    {
        setState( stateNum + 1 );
    }
    void setState(int n)
    {
        stateNum = n;
        // Out-of-range values fall back to 0; for example, 2 with two names shows "off".
        if (stateNum >= stateNames.Length)
        {
            stateNum = 0;
        }
        spr.setPictureName(stateNames[stateNum]);
    }

    public bool isPressed()
    {
        bool state = false;
        if (stateNum > 0)
            state = true;

        return state;
    }
    protected override void CatchMessage(string message)
    {
        if (message == onTapMessage + "-OFF")
            setState(0);
        if (message == onTapMessage + "-ON")
            setState(1);

        if (message == messageToReset)
            Reset();

        if (message == messageToSwitch)
        {
            updateState();
        }
    }
    void deleteState(GameObject obj)
    {
        ObjBase.Delete(obj);
    }
}
