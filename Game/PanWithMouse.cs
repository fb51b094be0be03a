/*
 * Tilts the object around its starting rotation toward the last pointer position NGUI reported,
 * easing toward that target every frame.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Pan With Mouse")]
public class PanWithMouse : MonoBehaviour
{
	/// <summary>
	/// Maximum degrees the object can be panned.
	/// </summary>

	public Vector2 degrees = new Vector2(5f, 3f);

	/// <summary>
	/// Range within which the camera will move.
	/// </summary>

	public float range = 1f;

	// Cached transform
	Transform mTrans;

	// Initial rotation of the object
	Quaternion mStart;

	// Amount of rotation applied
	Vector2 mRot = Vector2.zero;

	void Start()
	{
		mTrans = transform;
		mStart = mTrans.localRotation;
	}


    void Update()
	{
        float delta = RealTime.deltaTime;

		Vector3 pos = UICamera.lastEventPosition;
		float halfWidth  = Screen.width * 0.5f;
		float halfHeight = Screen.height * 0.5f;
        {
            if (range < 0.1f) range = 0.1f;

            // Pointer offset from screen centre is scaled to -1..1 and divided by range; on a
            // 1000-pixel-wide screen, x = 750 with range 1 gives 0.5, and range 0.5 gives 1 after
            // clamping.
            float x = Mathf.Clamp((pos.x - halfWidth) / halfWidth / range, -1f, 1f);
            float y = Mathf.Clamp((pos.y - halfHeight) / halfHeight / range, -1f, 1f);

            mRot = Vector2.Lerp(mRot, new Vector2(x, y), delta * 5f);

            // Vertical offset pitches the object and horizontal offset yaws it, each scaled by its
            // maximum degrees.
            mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * degrees.y, mRot.x * degrees.x, 0f);
        }
    }
}
