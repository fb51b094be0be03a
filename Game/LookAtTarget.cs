/*
 * Each LateUpdate eases this object's rotation toward facing target, by a fraction of speed times
 * deltaTime clamped to 1; nothing happens without a target.
 */
using UnityEngine;


[AddComponentMenu("NGUI/Examples/Look At Target")]
public class LookAtTarget : MonoBehaviour
{
	public int level = 0;
	public Transform target;
	public float speed = 8f;

	private Transform mTrans;

	void Start ()
	{
		mTrans = transform;
	}

	void LateUpdate ()
	{
		if (target != null)
		{
			var dir = target.position - mTrans.position;
			var mag = dir.magnitude;

			// Skips near-coincident positions, where the direction is too short for a look
			// rotation.
			if (mag > 0.001f)
			{
				var rot = Quaternion.LookRotation(dir);
				mTrans.rotation = Quaternion.Slerp(mTrans.rotation, rot, Mathf.Clamp01(speed * Time.deltaTime));
			}
		}
	}
}
