/*
 * Turns raw touches into three outputs: a virtual steering axis, swipe events, and
 * TouchBegan/TouchEnd messages sent to objects hit by a raycast. Each frame, Update first calls
 * _CheckInput, which matches Input.touches to the one or two CustomTouchInfo slots by finger id.
 * _ComputeInput then runs, either in that same Update or in LateUpdate when useLateUpdate is set.
 * It reads each slot's phase, adds the first slot's per-frame movement into axisDir, maps it to
 * AxisX/AxisY and raises OnAxisMove. On release it fires OnSwipe and resets the slot. Subclasses
 * limit which touches may start through _AvailableTouch.
 */
using System.Collections.Generic;
using UnityEngine;

public class AxisControllerBase : MonoBehaviour 
{
    #region [Base Field]
    public bool checkMultiTouch = false;
    /// <summary>
    /// Longest touch, in seconds, that CheckSwipe still tests as a swipe; the duration must also be
    /// above zero.
    /// </summary>
    public float SwipeCheckTime = 0.2f;
    public float AxisSensitivity = 1f;
    /// <summary>
    /// Radius that ClampMagnitude limits axisDir to; axisDir is also divided by it, so it must not
    /// be zero.
    /// </summary>
    public float MaxinumAxisDistance = 1f;
    /// <summary>
    /// Smallest start-to-end distance that AnalyzeSwipe reports as a direction, measured in world
    /// units at depth 2 in front of TouchCamera.
    /// </summary>
    public float MinimumSwipeDistance = 0.025f;

    public Camera TouchCamera = null;

    /// <summary>
    /// Per-axis dead zone and saturation point that RangeAdjust applies to the normalized axis
    /// value: with min 0.2 and max 1, an input of 0.1 gives 0 and 0.6 gives 0.5.
    /// </summary>
    public Vector2 rangeMin = new Vector2(0.2f, 0.2f);
    public Vector2 rangeMax = new Vector2(1f, 1f);
    /// <summary>
    /// Reference resolution, used only to compute scaleFactor in _Init.
    /// </summary>
    public float cameraWidth = 680;
    public float cameraHeight = 1136;
    [HideInInspector]
    protected float scaleFactor = 1.0f;

    /// <summary>
    /// Touch slots: index 0 drives the axis and backs the touchInfo property; index 1 exists only
    /// when checkMultiTouch was set when _Init ran.
    /// </summary>
    protected List<CustomTouchInfo> touchInfos = new List<CustomTouchInfo>();

    /// <summary>
    /// Accumulated steering offset, clamped to MaxinumAxisDistance and zeroed when the first touch
    /// ends.
    /// </summary>
    protected Vector2 axisDir = Vector2.zero;

    /// <summary>
    /// Handed back as the out value when there is no TouchCamera to raycast with.
    /// </summary>
    protected RaycastHit mEmpty = new RaycastHit();

    /// <summary>
    /// When true, _ComputeInput runs in LateUpdate instead of straight after _CheckInput, so it
    /// reads the state after every Update of that frame.
    /// </summary>
    public bool useLateUpdate;
    #endregion

    public delegate void AxisMoveHandler(Vector2 axisMove);
    public event AxisMoveHandler OnAxisMove;

    public delegate void SwipeHandler(Vector2 swipeDir);
    public event SwipeHandler OnSwipe;

    /// <summary>
    /// Gets the first slot, or null when no slots exist; the setter ignores writes until _Init has
    /// added a slot.
    /// </summary>
    public CustomTouchInfo touchInfo
    {
        get
        {
            return (touchInfos.Count > 0) ? (touchInfos[0]) : (null);
        }

        set
        {
            if (touchInfos.Count > 0)
            {
                touchInfos[0] = value;
            }
        }
    }

    #region [framework function]
    void Awake()
    {
        _Init();
    }

    /// <summary>
    /// Rebuilds the slots, so checkMultiTouch must be set before Awake for the second slot to
    /// exist. scaleFactor example: a 1080x1920 screen gives min(1.588, 1.690, 1) = 1, and a 540x960
    /// screen gives min(0.794, 0.845) = 0.794.
    /// </summary>
    protected virtual void _Init()
    {
        touchInfos.Clear();
        touchInfos.Add(new CustomTouchInfo());

        if (checkMultiTouch)
        {
            touchInfos.Add(new CustomTouchInfo());
        }

        axisDir = Vector2.zero;

        scaleFactor = Mathf.Min(Mathf.Min(Screen.width / cameraWidth, Screen.height / cameraHeight), 1.0f);
    }

    protected virtual void LateUpdate()
    {
        if (useLateUpdate)
            _ComputeInput();
    }

    protected virtual void Update()
    {
        _CheckInput();

        if (!useLateUpdate)
            _ComputeInput();
    }

    void _CheckInput_UnityEditor()
    {
        bool isTouch = Input.GetMouseButton(0);
        Vector2 touchPos = Input.mousePosition;

        if (touchInfo.visited == false)
        {
            if (isTouch && _AvailableTouch(touchPos))
            {
                touchInfo.DebugSet(TouchPhase.Began, touchPos);
            }
        }
        else
        {
            touchInfo.DebugSet(isTouch ? TouchPhase.Moved : TouchPhase.Ended, touchPos);
        }
    }

    /// <summary>
    /// Assigns this frame's touches to slots. A touch whose finger id already owns a slot updates
    /// that slot. Otherwise, a touch in the Began phase that passes _AvailableTouch claims the
    /// first free slot. CanUpdate tracks which slots received no data this frame, and an in-use
    /// slot that got nothing is reset with an error log.
    /// </summary>
    void _CheckInput()
    {
        if (checkMultiTouch)
        {
            // With no fingers down, the second slot is cleared regardless of its
            // state.
            if (Input.touchCount < 1)
                touchInfos[1].Reset();

            bool[] CanUpdate = new bool[] { true, true };

            foreach (Touch touch in Input.touches)
            {
                if (touchInfos[0].fingerId == touch.fingerId)
                {
                    touchInfos[0].Set(touch);
                    CanUpdate[0] = false;
                }
                else if (touchInfos[1].fingerId == touch.fingerId)
                {
                    touchInfos[1].Set(touch);
                    CanUpdate[1] = false;
                }
                else
                {
                    if (!touchInfos[0].visited)
                    {
                        if (touch.phase == TouchPhase.Began && _AvailableTouch(touch.position))
                        {
                            touchInfos[0].Set(touch);
                            CanUpdate[0] = false;
                        }
                    }
                    else if (!touchInfos[1].visited)
                    {
                        if (touch.phase == TouchPhase.Began && _AvailableTouch(touch.position))
                        {
                            touchInfos[1].Set(touch);
                            CanUpdate[1] = false;
                        }
                    }
                    else
                    {
                        // Both slots are taken and already updated, so no remaining touch can be
                        // placed.
                        if (!CanUpdate[0] && !CanUpdate[1])
                            break;
                    }
                }
            }

            if (touchInfos[0].visited && CanUpdate[0])
            {
                touchInfos[0].Reset();
                Debug.LogError("LostTouchInfo_0");
            }

            if (touchInfos[1].visited && CanUpdate[1])
            {
                touchInfos[1].Reset();
                Debug.LogError("LostTouchInfo_1");
            }
        }
        else
        {
            // With no touches at all, the single slot is neither updated nor reset in this frame.
            if (Input.touchCount > 0)
            {
                bool CanUpdateTouchInfo = true;
                foreach (Touch touch in Input.touches)
                {
                    // Known finger: update it and stop searching, since one slot matches only one
                    // touch.
                    if (touchInfo.fingerId == touch.fingerId)
                    {
                        touchInfo.Set(touch);
                        CanUpdateTouchInfo = false;
                        break;
                    }
                    else if (!touchInfo.visited)
                    {
                        if (touch.phase == TouchPhase.Began && _AvailableTouch(touch.position))
                        {
                            touchInfo.Set(touch);
                            CanUpdateTouchInfo = false;
                        }
                    }
                    else if (!CanUpdateTouchInfo)
                    {
                        break;
                    }
                }

                // The slot is in use, but none of the current touches carries its finger id.
                if (touchInfo.visited && CanUpdateTouchInfo)
                {
                    touchInfo.Reset();

                    Debug.LogError("LostTouchInfo");
                }
            }
        }
    }

    /// <summary>
    /// Casts a physics ray of unlimited length from TouchCamera through a screen point; returns
    /// false when there is no camera.
    /// </summary>
    protected virtual bool _Raycast(Vector2 touchPosition, out RaycastHit hit)
    {
        if (TouchCamera != null)
        {
            Ray ray = TouchCamera.ScreenPointToRay(touchPosition);
            return Physics.Raycast(ray, out hit, float.MaxValue);
        }
        else
        {
            hit = mEmpty;
            return false;
        }
    }

    /// <summary>
    /// Ended or Canceled slots are finalized first. checkId then sums i + 1 over the slots still
    /// active, so 1 means only slot 0, 2 means only slot 1, and 3 means both, which falls to
    /// default and does nothing.
    /// </summary>
    protected virtual void _ComputeInput()
    {
        int checkId = 0;
        RaycastHit hit;

        for (int i = 0; i < touchInfos.Count; ++i)
        {
            if (touchInfos[i].visited == false)
                continue;

            if (touchInfos[i].phase == TouchPhase.Ended || touchInfos[i].phase == TouchPhase.Canceled)
            {
                // TouchEnd goes to the object picked at TouchBegan only if the release point still
                // hits that same object.
                if (touchInfos[i].pickObject != null &&
                   touchInfos[i].pickObject != null &&
                   _Raycast(touchInfos[i].currentPos, out hit) && hit.collider.gameObject == touchInfos[i].pickObject)
                {
                    touchInfos[i].pickObject.SendMessage("TouchEnd", SendMessageOptions.DontRequireReceiver);
                }

                // Only the first slot steers, so only its release recenters the axis.
                if (i == 0)
                {
                    axisDir.Set(0, 0);
                    AxisX = 0;
                    AxisY = 0;
                }

                // The swipe check reads the slot before Reset runs on it.
                CheckSwipe(touchInfos[i]);
                touchInfos[i].Reset();


            }
            else
            {
                checkId += i + 1;
            }

        }

        switch (checkId)
        {
            case 1:
                // On its Began frame the touch only picks an object; steering starts on the next
                // frame.
                if (touchInfos[0].phase == TouchPhase.Began)
                {
                    if (_Raycast(touchInfos[0].startPos, out hit))
                    {
                        touchInfos[0].pickObject = hit.collider.gameObject;
                        touchInfos[0].pickObject.SendMessage("TouchBegan", SendMessageOptions.DontRequireReceiver);
                    }
                }
                else
                {
                    // Example: deltaPos (100, 0), deltaTime 0.016, sensitivity 1 and scaleFactor 1
                    // add 1.6 to x, which is clamped to magnitude 1. With a max distance of 1,
                    // AxisX becomes RangeAdjust(1, 0.2, 1) = 1.
                    axisDir = Vector2.ClampMagnitude(axisDir +
                                              touchInfo.deltaPos * Time.deltaTime * AxisSensitivity * scaleFactor,
                                  MaxinumAxisDistance);

                    AxisX = RangeAdjust(axisDir.x / MaxinumAxisDistance, rangeMin.x, rangeMax.x);
                    AxisY = RangeAdjust(axisDir.y / MaxinumAxisDistance, rangeMin.y, rangeMax.y);

                    CheckMove();
                }


                break;
            case 2:
                // The second slot never steers; it only picks an object on its Began frame.
                if (touchInfos[1].phase == TouchPhase.Began && _Raycast(touchInfos[1].startPos, out hit))
                {
                    touchInfos[1].pickObject = hit.collider.gameObject;
                    touchInfos[1].pickObject.SendMessage("TouchBegan", SendMessageOptions.DontRequireReceiver);
                }
                break;
            default:
                //잘못된 처리
                break;
        }
    }

    /// <summary>
    /// Steering outputs in the range -1 to 1 after RangeAdjust; zeroed when the first touch ends.
    /// </summary>
    public float AxisX { get; protected set; }
    public float AxisY { get; protected set; }

    /// <summary>
    /// Hook for subclasses to reject touches by screen position; the base version accepts every
    /// touch.
    /// </summary>
    protected virtual bool _AvailableTouch(Vector2 touchPosition)
    {
        return true;
    }

    /// <summary>
    /// A release counts as a swipe only if it lasted more than zero and less than SwipeCheckTime
    /// seconds and a TouchCamera is set.
    /// </summary>
    protected void CheckSwipe(CustomTouchInfo touchInfo)
    {
        float dur = touchInfo.endTime - touchInfo.startTime;

        if (dur > 0 && dur < SwipeCheckTime && TouchCamera != null)
        {
            Vector2 swipeDir = AnalyzeSwipe(touchInfo);

            if (swipeDir != Vector2.zero && OnSwipe != null)
            {
                OnSwipe(swipeDir);
            }
        }
    }

    protected void CheckMove()
    {
        if (OnAxisMove != null)
            OnAxisMove(axisDir);
    }

    /// <summary>
    /// Maps the absolute value from the min..max band onto 0..1 and keeps the sign: values below
    /// min give 0 and values above max give ±1, so -0.6 with 0.2..1 gives -0.5. Needs max greater
    /// than min.
    /// </summary>
    protected float RangeAdjust(float val, float min, float max)
    {
        float RangeDist = max - min;
        float absValue = Mathf.Abs(val);

        if (absValue < min)
            return 0;
        else if (absValue > max)
            return 1 * GetSign(val);

        return (absValue - min) / RangeDist * GetSign(val);
    }

    /// <summary>
    /// Zero counts as positive.
    /// </summary>
    protected float GetSign(float val)
    {
        if (val < 0)
            return -1;

        return 1;
    }

    /// <summary>
    /// Uses the given slot's start and current positions and needs a TouchCamera. It returns
    /// whichever of up, down, left and right has the largest positive dot product with the drag;
    /// ties keep the earlier one in that order. For example, a drag of (30, -40) gives (0, -1).
    /// </summary>
    protected Vector2 AnalyzeSwipe(CustomTouchInfo touchInfo)
    {
        Vector3 worldStartPos = TouchCamera.ScreenToWorldPoint(new Vector3(touchInfo.startPos.x, touchInfo.startPos.y, 2));
        Vector3 worldCurrentPos = TouchCamera.ScreenToWorldPoint(new Vector3(touchInfo.currentPos.x, touchInfo.currentPos.y, 2));

        if (Vector3.Distance(worldCurrentPos, worldStartPos) < MinimumSwipeDistance)
        {
            return Vector2.zero;
        }
        else
        {
            // The direction is chosen from the screen-space difference; the world-space distance
            // above only gates it.
            Vector3 swipeDir = touchInfo.currentPos - touchInfo.startPos;

            Vector2 LargestDir = Vector2.zero;
            float dotValue = 0f;

            float largestDot = Vector3.Dot(swipeDir, Vector3.up);
            if (largestDot > dotValue)
            {
                dotValue = largestDot;
                LargestDir.Set(0, 1);
            }

            largestDot = Vector3.Dot(swipeDir, Vector3.down);
            if (largestDot > dotValue)
            {
                dotValue = largestDot;
                LargestDir.Set(0, -1);
            }

            largestDot = Vector3.Dot(swipeDir, Vector3.left);
            if (largestDot > dotValue)
            {
                dotValue = largestDot;
                LargestDir.Set(-1, 0);
            }

            largestDot = Vector3.Dot(swipeDir, Vector3.right);
            if (largestDot > dotValue)
            {
                dotValue = largestDot;
                LargestDir.Set(1, 0);
            }

            return LargestDir;
        }
    }
    #endregion
}
