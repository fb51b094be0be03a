/*
 * Turns this transform about its vertical axis according to where it sits across the UI camera's
 * view. When no camera is assigned, it uses the camera for its layer.
 */
using UnityEngine;

/// <summary>
/// 화면 좌우 이미지를 turn하여 원근감을 준다.
/// </summary>
[AddComponentMenu("NGUI/Examples/Window Auto-Yaw")]
public class WindowAutoYaw : MonoBehaviour
{
	public int updateOrder = 0;
	public Camera uiCamera;
	public float yawAmount = 20f;
	
	Transform mTrans;

    void OnDisable()
    {
        mTrans.localRotation = Quaternion.identity;
    }

    void OnEnable ()
    {
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		mTrans = transform;
	}

	void Update ()
	{	
		if (uiCamera != null)
		{
			// The panel's pivot should be set to center-left (0, 0.5f) in order for this to work right
			Vector3 pos = uiCamera.WorldToViewportPoint(mTrans.position);
			// Viewport x from 0 to 1 maps to a turn from -yawAmount to +yawAmount; at x 0.75 with
			// a yawAmount of 20, the turn is 10 degrees.
			mTrans.localRotation = Quaternion.Euler(0f, (pos.x * 2f - 1f) * yawAmount, 0f);
		}
	}
}
