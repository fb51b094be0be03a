/*
 * Keeps the state of one touch or mouse pointer between frames. Set copies a Unity Touch each
 * frame, and DebugSet does the same from a phase and a mouse position. A Began phase records the
 * start position and time and sets visited, and later phases update prevPos, deltaPos and the end
 * values only once visited is set. moveDistance and moveDir are then read from startPos and
 * currentPos, and Reset returns the object to an inactive state so it can be reused.
 */
using UnityEngine;

public class CustomTouchInfo
{    
    public int fingerId;
    public TouchPhase    phase;          
    
    public Vector2 startPos;
    public Vector2 currentPos;
    public Vector2 endPos;
    public Vector2 deltaPos;
    public Vector2 prevPos;

    public float   startTime;
    public float   endTime;

    public bool    visited; // 조작 
    
    public GameObject pickObject;

    /// <summary>
    /// Vector2 values widen to Vector3 with z set to 0, so this is the plain 2D distance; for
    /// example, (0,0) to (3,4) gives 5.
    /// </summary>
    public float moveDistance{
        get{
            return Vector3.Distance(startPos, currentPos);
        }
    }
    public Vector2 moveDir{
        get{
            return Vector3.Normalize(currentPos - startPos);
        }
    }
    
    /// <summary>
    /// The default constructor leaves phase Canceled and Reset leaves it Ended, so both read as
    /// inactive.
    /// </summary>
    public bool Active { get { return phase == TouchPhase.Began || phase == TouchPhase.Moved || phase == TouchPhase.Stationary; } }

    public CustomTouchInfo() {
        fingerId = -1;
        phase = TouchPhase.Canceled;

        startPos = new Vector2();
        currentPos = new Vector2();
        deltaPos = new Vector2();
        prevPos = new Vector2();
        endPos   = new Vector2();

        startTime = 0.0f;
        endTime = 0.0f;

        visited = false;
        pickObject = null;
    }

    public CustomTouchInfo(Vector2 position) {
        fingerId = 0;
        phase = TouchPhase.Began;

        startPos = position;
        currentPos = position;        

        deltaPos = new Vector2();
        prevPos = new Vector2();

        endPos = position;
        startTime = 0.0f;
        endTime   = 0.0f;
        visited = false;        
    }

    public CustomTouchInfo(Touch touch) { 
        Set(touch);
    }

    public void Set(Touch touch) {
        phase = touch.phase;
        if(phase == TouchPhase.Began) {
            startPos = touch.position;
            prevPos = touch.position;
            startTime = RealTime.time; 
            deltaPos.Set(0.0f, 0.0f);
            visited = true;
        }
        else if(visited) {
            // This is the previous position minus the new one, so a move from (100,100) to
            // (110,100) gives (-10,0), the opposite of the finger's motion.
            deltaPos = currentPos - touch.position;
            prevPos = currentPos;
            if(phase == TouchPhase.Ended || phase == TouchPhase.Canceled) {
                endTime = RealTime.time;        
                endPos = touch.position;
            }
        }        
        currentPos = touch.position;
        fingerId = touch.fingerId;
    }
    
    public void DebugSet(TouchPhase touchPhase, Vector2 mousePosition) {
        phase = touchPhase;                
        if(phase == TouchPhase.Began) {
            startPos = mousePosition;            
            startTime = RealTime.time; 
            deltaPos.Set(0.0f, 0.0f);
            visited = true;
        }
        else if(visited) {
            deltaPos = currentPos - mousePosition;
            prevPos = currentPos;
            if(phase == TouchPhase.Ended || phase == TouchPhase.Canceled) {
                endTime = RealTime.time;
                endPos = mousePosition;
            }
        }
        currentPos = mousePosition;
        // endTime is set on every call, so it follows the latest mouse update, and fingerId 99999
        // keeps the mouse pointer apart from real finger ids.
        endTime    = RealTime.time;
        fingerId = 99999;
    }

    public void Reset() {
        fingerId = -1;
        phase = TouchPhase.Ended;

        startPos.Set(0.0f,0.0f);
        currentPos.Set(0.0f,0.0f);
        deltaPos.Set(0.0f,0.0f);
        startTime = 0.0f;        
        pickObject = null;
        visited = false;
    }
}
