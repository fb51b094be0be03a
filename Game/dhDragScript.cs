/*
 * Lets the object follow the mouse while the left button is held. It keeps the object's depth from
 * the camera and the offset between the object and the pointer where the drag began, so the object
 * does not jump to the cursor.
 */
using UnityEngine;
using System.Collections;

public class dhDragScript : RHMonoBehaviour
{
    private IEnumerator OnDrag()
    {
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(cacheTransform.position);
        Vector3 offset = cacheTransform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        while (Input.GetMouseButton(0))
        {
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);

            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            cacheTransform.position = curPosition;
            yield return null;
        }
    }
}
