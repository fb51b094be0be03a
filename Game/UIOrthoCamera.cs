/*
 * Each frame sets the orthographic size to half the viewport's pixel height times the world y
 * scale, so at unit scale one world unit is one pixel.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Orthographic Camera")]
public class UIOrthoCamera : MonoBehaviour
{
	Camera mCam;
	Transform mTrans;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		mTrans = transform;
		mCam.orthographic = true;
	}
			
	void Update ()
	{
		float os = mCam.rect.yMin * Screen.height;
		float os2 = mCam.rect.yMax * Screen.height;
		float viewportheight = (os2 - os) * .5f;
		Vector3 scale = mTrans.lossyScale;
		float size = viewportheight * scale.y;
		if (!Mathf.Approximately(mCam.orthographicSize, size)) mCam.orthographicSize = size;
	}
}
