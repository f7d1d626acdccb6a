/*
 * Polls touch and mouse input every frame in Update and stores per-frame results for other scripts
 * to query: the objects and instance IDs under the pointer, which of them were tapped or slid
 * over, the slide delta and the world-space pointer positions. Update empties every list first. It
 * then calls getTouchState, which picks the finger path when any touch exists and the mouse path
 * only when the left button is held, so touch wins over mouse. Both paths raycast from Camera.main
 * into the physics scene and keep at most two entries per list.
 */
using UnityEngine;
using System.Collections;

public class TouchObjectController : MonoBehaviour
{

    /// <summary>
    /// State strings returned by getTouchState and matched in the switch statements; a null state
    /// means no input this frame.
    /// </summary>
    const string TOUCH_MOUSE = "TOUCH_MOUSE";
    const string TOUCH_FINGER = "TOUCH_FINGER";

    /// <summary>
    /// Per-frame results, emptied at the start of every Update; each list holds at most two entries
    /// because addObjs and addIDs stop adding at two.
    /// </summary>
    ArrayList     touchObjs      = new ArrayList();
    ArrayList     touchIDs       = new ArrayList();
    ArrayList     tapIDs       = new ArrayList();
    ArrayList     slideIDs     = new ArrayList();
    /// <summary>
    /// Pointer movement for this frame in screen pixels; zero unless a touch moved far enough or
    /// the mouse was dragged.
    /// </summary>
    Vector2       slide           = Vector2.zero;
    Vector2       lastMouseTouch  = TouchObject.NULL_VECTOR2;      // Проверка на первое нажатие мышью, последующие - delta
    /// <summary>
    /// Filled from Camera.main.ScreenToWorldPoint, one element per touch in Input.touches order, or
    /// a single element for the mouse.
    /// </summary>
    Vector2[]     touchedPosList;
    bool          globalTouch     = false;


    /// <summary>
    /// Casts one ray from the main camera through the screen point and returns the GameObject of
    /// the collider it hits, or null when there is no main camera or nothing is hit.
    /// </summary>
    GameObject hitObject(Vector2 pointScreen)
    {
        GameObject obj = null;

        if ( Camera.main != null )
        {
            Ray ray = Camera.main.ScreenPointToRay ( pointScreen );
            RaycastHit hit;
            Physics.Raycast( ray, out hit );

            if ( hit.collider != null )
            {
                obj = hit.collider.gameObject;
            }
        }

        return obj;
    }

    /// <summary>
    /// Same raycast as hitObject but yields the hit object's instance ID; 0 stands for no camera or
    /// no hit, and updateTouch skips touchIDs when it gets 0.
    /// </summary>
    int hitID(Vector2 pointScreen)
    {
        int id = 0;

        if ( Camera.main != null )
        {
            Ray ray = Camera.main.ScreenPointToRay ( pointScreen );
            RaycastHit hit;
            Physics.Raycast( ray, out hit );

            if ( hit.collider != null )
            {
                id = hit.collider.gameObject.GetInstanceID();
            }
        }

        return id;
    }

    void clearArray( ArrayList array )
    {
        array.Clear();
    }

    /// <summary>
    /// For each active touch, records hit objects and nonzero IDs, stores the touch's world
    /// position, and marks taps on Began and slides on Moved.
    /// </summary>
    void updateTouch()
    {
        if ( Input.touchCount > 0 )
        {
            globalTouch   = true;
            touchedPosList = new Vector2[ Input.touchCount];
            for ( int i=0; i < Input.touchCount; i++ )
            {
                Touch touch = Input.touches[i];
                GameObject obj = hitObject ( touch.position );
                if ( obj != null ) addObjs(touchObjs,obj);

                int id = hitID( touch.position );
                if ( id != 0 ) addIDs(touchIDs, id);

                // The screen Vector2 becomes a Vector3 with z 0 for ScreenToWorldPoint, and the
                // result is cut back to x and y.
                touchedPosList[i] = Camera.main.ScreenToWorldPoint( touch.position);

                switch ( touch.phase )
                {
                case TouchPhase.Began:
                {
                        // The id is added even when it is 0, so a tap on empty space still makes
                        // the no-argument isTapID return true.
                        addIDs(tapIDs, id);
                    }
                    break;

                case TouchPhase.Moved:
                    {
                        // Moves of 10 pixels or less in one frame are ignored: a delta of (6, 8)
                        // has magnitude 10 and is not a slide. With several moving touches, the
                        // last one checked sets slide.
                        if ( touch.deltaPosition.magnitude > 10 )
                        {
                            addIDs(slideIDs,id);
                            slide = touch.deltaPosition;
                        }
                    }
                    break;
                }
            }
        }
        else
        {
            globalTouch    = false;
            touchedPosList = null;
        }
    }

    /// <summary>
    /// Runs only while the left button is held. Slide is the movement since the previous held
    /// frame: moving from (100, 200) to (130, 240) gives (30, 40). The first held frame gives zero
    /// because lastMouseTouch still holds NULL_VECTOR2.
    /// </summary>
    void updateMouse()
    {
        Vector2 mousePos = Input.mousePosition;
        int     id = 0;
        slide = Vector2.zero;

        if ( Input.GetMouseButton(0) )
        {
            GameObject obj = hitObject ( Input.mousePosition );

            if ( obj != null )
            {
                addObjs(touchObjs,obj);
            }

            id = hitID( Input.mousePosition);
            // Unlike the touch path, the ID is recorded here even when it is 0.
            addIDs(touchIDs, id);

            if ( lastMouseTouch != TouchObject.NULL_VECTOR2 )
            {
                slide = mousePos - lastMouseTouch;
            }
            lastMouseTouch = mousePos;

            // Every held frame counts as a slide over whatever is under the cursor, whether or not
            // the mouse moved.
            addIDs(slideIDs,id);

            // Only the frame in which the button goes down counts as a tap.
            if (Input.GetMouseButtonDown(0))
            {
                addIDs(tapIDs, id);
            }

            touchedPosList = new Vector2[]{ Camera.main.ScreenToWorldPoint( Input.mousePosition )};
            globalTouch   = true;
        }
    }

    /// <summary>
    /// Appends until the list has two entries and drops the rest, so with three fingers on objects
    /// only the first two hits are kept.
    /// </summary>
    void addObjs( ArrayList array, GameObject obj )
    {
        if ( array == null ) array = new ArrayList();
        if (array.Count < 2) array.Add( obj );
    }

    void addIDs( ArrayList array, int id )
    {
        if ( array == null ) array = new ArrayList();
        if (array.Count < 2) array.Add( id );
    }

    /// <summary>
    /// Clearing here means a frame without input leaves every list empty and slide at zero.
    /// </summary>
    void Update()
    {
        slide = Vector2.zero;
        clearArray(touchObjs);
        clearArray(touchIDs);
        clearArray(tapIDs);
        clearArray(slideIDs);
        switch ( getTouchState() )
        {
            case TOUCH_FINGER:
            {
                updateTouch();
            }
            break;

            case TOUCH_MOUSE:
            {
                updateMouse();
            }
            break;

            default:
            {
                // No input: the next mouse press starts with no slide, and there are no touch points.
                lastMouseTouch = TouchObject.NULL_VECTOR2;
                globalTouch    = false;
                touchedPosList = null;
            }
            break;
        }
    }

    /// <summary>
    /// Static, so it can be asked without an instance; returns null when there are no touches and
    /// the left mouse button is up.
    /// </summary>
    public static string getTouchState()
    {
        string state = null;

        if ( Input.touchCount > 0 )
        {
            state = TouchObjectController.TOUCH_FINGER;
        }
        else
        {
            if ( Input.GetMouseButton(0) )
            {
                state = TouchObjectController.TOUCH_MOUSE;
            }
        }

        return state;
    }

    /// <summary>
    /// Uses only the first touch or the mouse position; returns NULL_VECTOR2 when nothing is
    /// pressed.
    /// </summary>
    public Vector2 getTouchPointScreen()
    {
        Vector2 touchPos = TouchObject.NULL_VECTOR2;

        string state = TouchObjectController.getTouchState();
        switch( state )
        {
        case TouchObjectController.TOUCH_FINGER:
            {
                touchPos = Input.GetTouch(0).position;
            }
            break;

        case TouchObjectController.TOUCH_MOUSE:
            {
                touchPos = Input.mousePosition;
            }
            break;
        }

        return touchPos;
    }

    public Vector2 getTouchPoint()
    {
 	    return Camera.main.ScreenToWorldPoint( getTouchPointScreen() );
    }

    /// <summary>
    /// Null when nothing is pressed; otherwise the points of this frame's touches or mouse.
    /// </summary>
    public Vector2[]  getTouchPointList()
    {
        return touchedPosList;
    }

    /// <summary>
    /// Returns null rather than an empty array when nothing was hit this frame.
    /// </summary>
    public GameObject[]  getTouchedObjects()
    {
        if ( touchObjs == null || touchObjs.Count < 1 ) return null;

        GameObject[] list = new GameObject[ touchObjs.Count ];
        for ( int i=0; i < list.Length; i++ )
        {
            list[i] = (GameObject)touchObjs[i];
        }

        return list;
    }

    public  int[]  getTouchedIds()
    {
        if ( touchIDs == null || touchIDs.Count < 1 ) return null;

        int[] list = new int[ touchIDs.Count ];
        for ( int i=0; i < list.Length; i++ )
        {
            list[i] = (int)touchIDs[i];
        }

        return list;
    }

    /// <summary>
    /// Linear scan over a list of at most two IDs; a null list gives false.
    /// </summary>
    bool containsID( ArrayList array, int id )
    {
        bool result = false;

        if ( array != null )
        {
            for ( int j=0; j < array.Count; j++ )
            {
                if ( id == ((int)array[j]) ) result = true;
            }
        }
        return result;
    }

    public bool isTouchID( int id )
    {
        return containsID( touchIDs, id );
    }

    public bool isTapID( int id )
    {
        return containsID( tapIDs, id );
    }

    /// <summary>
    /// True when any tap started this frame, including one on empty space, since an ID of 0 is
    /// stored for misses.
    /// </summary>
    public bool isTapID()
    {
        if ( tapIDs!=null && tapIDs.Count>0 )
        {
            return true;
        }

        return false;
    }

    public bool isSlideID( int id )
    {
        return containsID( slideIDs, id );
    }

    public Vector2 slideSize()
    {
        return slide;
    }

    public bool isGlobalTouch()
    {
        return globalTouch;
    }
}
