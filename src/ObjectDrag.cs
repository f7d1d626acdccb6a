/*
 * Lets the object be dragged inside a rectangle around its starting local position. While a global
 * touch lasts and began on this object, the object follows the touch offset from the drag's
 * starting point, clamped to dragRect around basePosition. On release it calls onReleaseAction
 * and, if backForceOn, sends onBackMessage and tweens back to basePosition. Callers can move
 * basePosition, and the start position can be randomised inside the rectangle.
 */
using UnityEngine;

public class ObjectDrag : TouchObject 
{
    /// <summary>
    /// Half-extents used to build dragRect when no rectangle is set. The default is so large that
    /// dragging is effectively unbounded.
    /// </summary>
    public Vector2 dragDXY = new Vector2(10000000000, 10000000000);
    public Rect dragRect = new Rect(0, 0, 0, 0);

    public System.Action onReleaseAction;
    public string onBackMessage;

    public bool backForceOn = true;

    public bool randomStartPlace = false;

    Vector3 basePosition = NULL_VECTOR2;

    bool isDrag = false;
    bool isBack = false;

    Vector2 firstTouchPos = NULL_VECTOR2;
    Vector3 lastPosition;
	// Use this for initialization
	void Start () 
	{
        if (dragRect.width > 0 || dragRect.height > 0)
        {
            // A given rectangle is shifted by the object's world position to become an offset from
            // it; for example, x 100 with the object at x 40 becomes 60.
            dragRect.x -= transform.position.x;
            dragRect.y -= transform.position.y;
        }

        if (dragDXY.x != 0 || dragDXY.y != 0)
        {
            // With no rectangle, dragDXY defines a symmetric one: (50, 20) gives x from -50 to 50
            // and y from -20 to 20 around the base.
            if (dragRect.width == 0 && dragRect.height == 0)
            {
                dragRect.xMin = -dragDXY.x;
                dragRect.xMax = dragDXY.x;
                dragRect.yMin = -dragDXY.y;
                dragRect.yMax = dragDXY.y;
            }
        }

        Vector3 randomOffset = Vector3.zero;
        if (randomStartPlace)
        {
            randomOffset = new Vector3(Random.Range(dragRect.xMin, dragRect.xMax), Random.Range(dragRect.yMin, dragRect.yMax), 0);
        }

        // basePosition is taken before the random offset is added, so the object returns to the
        // unrandomised spot.
        basePosition = transform.localPosition; 
        transform.localPosition = basePosition + randomOffset;
	}

    protected override void Update_This()
    {
        if (!frozen)
        {
            if (isGlobalTouch())
            {
                // A drag starts only when the touch belongs to this object's instance id. Once
                // started, it continues as long as the global touch lasts.
                if (!isDrag && isTouchID(gameObject.GetInstanceID()))
                {
                    isDrag = true;
                }

                if (isDrag && getTouchPointScreen() != NULL_VECTOR2)
                {
                    Vector2 touchPoint = getTouchPoint();
                    // The first frame of a drag records the touch point and the object's position.
                    // Later frames move the object by the touch delta from that pair, so it keeps
                    // its offset from the finger.
                    if (firstTouchPos != NULL_VECTOR2)
                    {
                        Vector3 newPosition = lastPosition + (Vector3)(touchPoint - firstTouchPos);

                        // Clamps to the rectangle around basePosition; for example, base x 0 with
                        // xMin -50 and xMax 50 keeps x within -50..50.
                        newPosition.x = Mathf.Max(basePosition.x + dragRect.xMin, newPosition.x);
                        newPosition.x = Mathf.Min(basePosition.x + dragRect.xMax, newPosition.x);

                        newPosition.y = Mathf.Max(basePosition.y + dragRect.yMin, newPosition.y);
                        newPosition.y = Mathf.Min(basePosition.y + dragRect.yMax, newPosition.y);

                        transform.localPosition = newPosition;
                    }
                    else
                    {
                        firstTouchPos = touchPoint;
                        lastPosition = transform.localPosition;
                    }
                }
            }
            else
            {
                if (isDrag)
                {
                    if (onReleaseAction != null)
                        onReleaseAction();
                    
                    if (backForceOn)
                    {
                        SendMessage(onBackMessage);
                        
                        isBack = true;
                        MoveTo(basePosition);
                    }
                }
                // Reset on every frame without a touch, so the next drag records a new starting
                // point.
                isDrag = false;
                firstTouchPos = NULL_VECTOR2;
            }
        }
    }

    void MoveTo(Vector3 pos)
    {
        // Tweens in local space over 0.3 s and calls onCompleteMove when the tween finishes.
        iTween.MoveTo(base.gameObject, iTween.Hash("position", pos, "islocal", true, "time", 0.3f, "oncomplete", "onCompleteMove"));
    }

    void onCompleteMove()
    {
        Debug.Log(name + ": goBackComplete");
        // Snaps exactly to basePosition at the end and clears the returning flag.
        transform.localPosition = basePosition;
        isBack = false;
    }

    public Vector3 getBasePosition()
    {
        return basePosition;
    }

    public void setBasePosition(Vector3 basePosition)
    {
        this.basePosition = basePosition;
        // Tweens only when the object is more than 2 units away and not being dragged. During a
        // drag the object stays under the finger.
        if ((transform.localPosition - basePosition).magnitude > 2 && !isDrag)
            MoveTo(basePosition);
    }

    public bool IsDrag()
    {
        return isDrag;
    }

    public bool IsBack()
    {
        return isBack;
    }

    /// <summary>
    /// Unlike setBasePosition, this always tweens, even mid-drag or when the object is already at
    /// the position.
    /// </summary>
    public void goToBasePosition(Vector3 basePosition)
    {
        this.basePosition = basePosition;
        MoveTo(basePosition);
    }

    public void goToBasePosition()
    {
        MoveTo(basePosition);
    }
}
