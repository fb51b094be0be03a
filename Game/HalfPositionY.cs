/*
 * Moves this object's local y to half the container's height; for example, a height of 300 gives
 * 150.
 */
using UnityEngine;

public class HalfPositionY : RHMonoBehaviour {

	public UIWidget m_container;

	private void Start() {
		// Runs 0.05 s after Start, so it reads the height the container has by then.
		Invoke( "Set", 0.05f);
	}

	public void Set() {
		if(m_container) {
			Vector3 pos = cacheTransform.localPosition;
			pos.y = (float)m_container.height * 0.5f;
			cacheTransform.localPosition = pos;
		}
	}
}
