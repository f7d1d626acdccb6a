/*
 * A toggle button that pairs a SpriteTextureMap2D background with a child ObjectText label found
 * under the name "txt". Each state selects a picture name and a font type. Tapping flips the
 * boolean state, updates both parts and calls the onTap hook.
 */
using UnityEngine;

public class ObjectButtonText : ObjectButtonClass
{
    public string buttonOn;
    public string buttonOff;

    public FONT.FontType typeOn;
    public FONT.FontType typeOff;

    SpriteTextureMap2D button;
    ObjectText txt;

    bool stateOn;

    // Use this for initialization
    void Start()
    {
        stateOn = onAwakeOn;
        button = gameObject.GetComponent<SpriteTextureMap2D>();
        txt = this.findWithNameDeep("txt").GetComponent<ObjectText>();
        SetState(stateOn);
    }

    /// <summary>
    /// Before Start has found the sprite and the label, the requested state is only stored in
    /// onAwakeOn. Start then reads it and applies it.
    /// </summary>
    public override void SetState(bool on)
    {
        stateOn = on;
        if (button != null && txt != null)
        {
            if (on)
            {
                button.setPictureName(buttonOn);
                txt.setFontType(typeOn);
                txt.redraw();
            }
            else
            {
                button.setPictureName(buttonOff);
                txt.setFontType(typeOff);
                txt.redraw();
            }
        }
        else
        {
            onAwakeOn = on;
        }
    }

    public override bool GetState()
    {
        return stateOn;
    }
    protected override void onTapAction()
    {
        stateOn = !stateOn;
        SetState(stateOn);
        onTap();
    }
}
