/*
 * Keeps at most one instantiated prefab as a child of this transform. Attaching a different prefab
 * destroys the previous child and spawns the new one at zero local offset, no rotation and unit
 * scale.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour {
   /// <summary>
   /// The attachment point's handling slot.
   /// </summary>

   public InvBaseItem.Slot slot;

   GameObject mPrefab;
   GameObject mChild;

   /// <summary>
   /// Attach a new child game object to the attachment point.
   /// </summary>

   public GameObject Attach (GameObject prefab) {
      // Passing the same prefab again returns the existing child without rebuilding it.
      if (mPrefab != prefab) {
         mPrefab = prefab;

         // Remove the previous child
         if (mChild != null)
            Destroy(mChild);

         // Add a new child
         if (mPrefab != null) {
            Transform t = transform;
            mChild = (GameObject)Instantiate(mPrefab, t.position, t.rotation);
            Transform ct = mChild.transform;
            // Local values are reset after parenting, so the child sits exactly on the point
            // whatever the parent's scale.
            ct.parent = t;
            ct.localPosition = Vector3.zero;
            ct.localRotation = Quaternion.identity;
            ct.localScale = Vector3.one;
         }
      }
      return mChild;
   }
}
