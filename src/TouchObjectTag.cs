/*
 * Turns a tap into a message named after the object's tag, and plays the object's animation when
 * it receives that tag followed by "-RUN".
 */
using UnityEngine;

public class TouchObjectTag : TouchObject
{

    void Awake()
    {
        onTapMessageOn = false;
    }

    protected override void Update_This()
    {

    }

    protected override void onTapAction()
    {
        SendMessage (tag);
    }

    protected override void CatchMessage(string message)
    {
        if ( message == (tag + "-RUN") )
        {
            animation.Play();
        }
    }
}
