// Stands in for NGUI: EventDelegate, UICamera and the controls (UIButtonColor, UIButton, UIProgressBar, UIInput, UIPopupList, UIColorPicker, UIDragDropItem).
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback m_callback;

	public EventDelegate (Callback call) { m_callback = call; }

	public void Execute () { if (m_callback != null) m_callback(); }

	// Adds the callback unless the list holds it already.
	public static EventDelegate Add (List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list)
			if (del.m_callback == callback) return del;
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) del.Execute();
	}
}

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None }

	public class MouseOrTouch
	{
		public ClickNotification clickNotification;
	}

	// Set by the game to let touches through (true) or block them (false).
	public static bool ValidTouch = true;
	public static MouseOrTouch currentTouch;
	public static RaycastHit lastHit;
	public static Vector2 lastEventPosition;
	public static Vector3 lastWorldPosition;
}

public class UIButtonColor : MonoBehaviour
{
	GameObject m_tweenTarget;

	public Color defaultColor { get; set; } = Color.white;
	public GameObject tweenTarget { get { return m_tweenTarget != null ? m_tweenTarget : gameObject; } set { m_tweenTarget = value; } }
}

public class UIButton : UIButtonColor
{
	public string normalSprite { get; set; }
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	float m_value;

	public float value { get { return m_value; } }

	public void Set (float value, bool notify = true)
	{
		value = Mathf.Clamp01(value);
		if (m_value == value) return;
		m_value = value;
		if (!notify) return;
		UIProgressBar prev = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = prev;
	}
}

public class UIInput : MonoBehaviour
{
	string m_defaultText = "";

	public UILabel label;
	public string value { get; set; } = "";

	// Shown in the label while nothing is typed.
	public string defaultText
	{
		get { return m_defaultText; }
		set
		{
			m_defaultText = value;
			if (string.IsNullOrEmpty(this.value) && label != null) label.text = value;
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string m_value;

	public string value
	{
		get { return m_value; }
		set
		{
			if (m_value == value) return;
			m_value = value;
			UIPopupList prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}

	public void Clear () { items.Clear(); }
}

public class UIColorPicker : MonoBehaviour
{
	public static UIColorPicker current;

	public Color value = Color.white;
}

public class UIDragDropItem : MonoBehaviour
{
	// The dragged item was let go over surface (null: over nothing). No drag ever starts here, so the base has nothing to put back.
	protected virtual void OnDragDropRelease (GameObject surface) { }
}
