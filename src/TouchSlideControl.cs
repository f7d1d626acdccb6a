/*
 * Turns a tap followed by a long enough drag into one of four direction messages sent with
 * SendMessage. A tap arms the slide and records the start point; the first drag longer than
 * slideLength sends at most one message and disarms it.
 */
using UnityEngine;

public class TouchSlideControl : TouchObject
{
    public string leftRightMessage = "ARROW-LEFT";  // лево к правому
    public string rightLeftMessage = "ARROW-RIGHT"; // право к левому
    public string topBottomMessage = "BOOKMARK";    // вверх к низу
    public string bottomTopMessage;                 // низ к верхнему
    public int    slideLength = 200;                // в пикселях

    bool      slideOn  = false;

    Vector2    startPos = Vector2.zero;

    /// <summary>
    /// Adds a BoxCollider when none exists, so a physics raycast can hit this object.
    /// </summary>
    void Start()
    {
        if ( collider==null )
        {
            this.gameObject.AddComponent<BoxCollider>();
        }
    }

    protected override void onTapAction()
    {
        startPos = TouchObject.getTouchPoint();
        slideOn = true;
    }

    protected override void onSlideAction(Vector2 ds)
    {
        if ( frozen==false && slideOn==true )
        {
            Vector2 current = TouchObject.getTouchPoint();
            // Deltas are start minus current, so a positive deltaX means the point moved toward
            // smaller x.
            float deltaX   = startPos.x - current.x;
            float deltaY   = startPos.y - current.y;

            float deltaLen = (current-startPos).magnitude;

            if ( deltaLen>slideLength )
            {
                // Horizontal only when the vertical part is under half the horizontal: deltaX 300
                // and deltaY 100 passes (100 < 150) and sends rightLeftMessage. A diagonal such as
                // 200 by 150 passes neither test, sends nothing, and still disarms.
                if ( Mathf.Abs(deltaY) < Mathf.Abs(deltaX)/2 )
                {
                    if ( deltaX>0 )
                    {
                        SendMessage( rightLeftMessage );
                    }
                    else
                    {
                        SendMessage( leftRightMessage );
                    }
                }

                if ( Mathf.Abs(deltaX) < Mathf.Abs(deltaY)/2 )
                {
                    if ( deltaY>0 )
                    {
                        SendMessage( topBottomMessage );
                    }
                    else
                    {
                         SendMessage( bottomTopMessage );
                    }
                }
 
                startPos = current;

                // A new tap is needed before the next message can be sent.
                slideOn = false;                
            }
        }
    }
}
