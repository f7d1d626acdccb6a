/*
 * A door opened by a swipe. A touch starts a drag from the current touch point. Once the touch has
 * moved at least toActionLength in a direction within 45 degrees of slideDirection, the door sends
 * onSlideMessage, tweens its scale to scaleTo, disables its collider and plays the open sound.
 */
using UnityEngine;

public class ObjectDoor : TouchObject
{
    public float slideDirection = 0;

    public string onSlideMessage;

    bool isDrag = false;

    public float toActionLength = 100;
    public Vector3 scaleTo = Vector3.one;

    public float openTime = 1;
    Vector2 firstTouchPos = Vector2.zero;
    AudioClip audioOpen;

    // Use this for initialization
    void Start()
    {
        // The action clip is kept in audioOpen and audioAction is cleared, so this script plays
        // the clip itself only when the door opens.
        if (audioAction != null)
            audioOpen = audioAction;
        audioAction = null;
    }

    protected override void Update_This()
    {
        if (isDrag)
        {
            if (TouchObject.getTouchPoint().magnitude > 10000)
            {
                isDrag = false;
            }
        }
    }

    protected override void onTouchAction()
    {
        if (!isDrag)
        {
            firstTouchPos = TouchObject.getTouchPoint();
            isDrag = true;
        }
    }
    protected override void onGlobalSlideAction(Vector2 ds)
    {
        if (collider != null && collider.enabled && isDrag)
        {
            Vector2 globalPos = TouchObject.getTouchPoint();
            if ((globalPos - firstTouchPos).magnitude >= toActionLength)
            {
                Vector2 globalDS = globalPos - firstTouchPos;
                
                // The swipe angle is in degrees from -180 to 180. For a positive slideDirection,
                // negative angles are shifted into 0..360, so a swipe at -90 is compared as 270
                // and gives d = 0 against slideDirection 270.
                float dir = Mathf.Atan2(globalDS.y, globalDS.x)* 180 / Mathf.PI;
                if (slideDirection > 0 && dir < 0)
                    dir += 360;
                
                float d = Mathf.Abs(slideDirection - dir);
                Debug.Log("onSlideAction: dir=" + dir.ToString() + ", slideDir=" + slideDirection.ToString() + ", d=" + d.ToString());
                // The door opens only when the angle is strictly within 45 degrees; for example,
                // slideDirection 90 accepts angles between 45 and 135.
                if (d < 45)
                {
                    SendMessage(onSlideMessage);
                    iTween.ScaleTo(gameObject, scaleTo, openTime);
                    if (collider != null)
                        collider.enabled = false;
                    playAudioClip(audioOpen);
                }
            }
        }
    }
}
