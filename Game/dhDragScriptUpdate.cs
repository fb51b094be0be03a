/*
 * Moves the object with the pointer each frame between Play and End. Start stores the object's
 * screen depth once, and every later screen-to-world conversion reuses it.
 */
using UnityEngine;

public class dhDragScriptUpdate : RHMonoBehaviour
{

    Vector3 scrSpace;
    Vector3 offset;
    void Start()
    {
        scrSpace = Camera.main.WorldToScreenPoint(cacheTransform.position);
    }

    CommonStatus mStatus = CommonStatus.Cache;
    void Update()
    {
        if (Input.GetMouseButton(0) && mStatus == CommonStatus.Play )
        { 
            var curPos = Input.mousePosition;
            Vector3 curScreenPoint = new Vector3(curPos.x, curPos.y, scrSpace.z);

            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            cacheTransform.position = curPosition;
        }
    }

    public void Play()
    {
        mStatus = CommonStatus.Play;

        cacheTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The offset is the gap between the snapped position and the pointer at the stored depth,
        // and Update adds it back each frame.
        offset = cacheTransform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, scrSpace.z));
    }

    public void End()
    {
        mStatus = CommonStatus.Cache;
    }

}
