/*
 * Relays OnPress and OnDrag to target by SendMessage; nothing happens if target is unset or has no
 * handler.
 */
using UnityEngine;

public class dhUIDrag : MonoBehaviour {
	public GameObject target;
	
	void OnPress(bool isPressed) 
	{
		if (target != null)
			target.SendMessage ("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
	}

	void OnDrag(Vector2 delta)
	{
		if (target != null)
			target.SendMessage ("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}
}
