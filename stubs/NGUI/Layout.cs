// Stands in for NGUI: UIRoot (with Broadcast), UIGrid and UIScrollView.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight;

	// Sends the message to every live GameObject; objects without a receiver ignore it.
	public static void Broadcast (string funcName)
	{
		foreach (Object obj in Object.FindObjectsOfType(typeof(GameObject)))
		{
			GameObject go = obj as GameObject;
			if (go != null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public float cellWidth;
	public float cellHeight;

	// Puts the active children one cell apart: rightwards (Horizontal) or downwards (Vertical).
	public void Reposition ()
	{
		Transform t = transform;
		int index = 0;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			float x = arrangement == Arrangement.Horizontal ? index * cellWidth : 0f;
			float y = arrangement == Arrangement.Vertical ? -index * cellHeight : 0f;
			child.localPosition = new Vector3(x, y, child.localPosition.z);
			++index;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public bool RestrictWithinBounds (bool instant) { return RestrictWithinBounds(instant, true, true); }

	// No widget bounds are measured without rendering, so the content never lies out of bounds.
	public bool RestrictWithinBounds (bool instant, bool horizontal, bool vertical) { return false; }

	// No scroll bars are attached without scene data.
	public void UpdateScrollbars (bool recalculateBounds) { }
}
