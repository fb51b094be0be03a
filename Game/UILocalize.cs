using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/UI/Localize")]
public class UILocalize : MonoBehaviour
{
	public string key;

	bool mStarted = false;

	/// <summary>
	/// Localize the widget on enable, but only if it has been started already.
	/// </summary>
	void OnEnable () { if (mStarted) OnLocalize(); }

	/// <summary>
	/// Localize the widget on start.
	/// </summary>
	void Start ()
	{
		mStarted = true;
		OnLocalize();
	}

	/// <summary>
	/// This function is called by the Localization manager via a broadcast SendMessage.
	/// </summary>
	void OnLocalize ()
	{
		// If no localization key has been specified, use the label's text as the key
		if (string.IsNullOrEmpty(key))
		{
			UILabel lbl = GetComponent<UILabel>();
			if (lbl != null) key = lbl.text;
		}

		// If we still don't have a key, leave the value as blank
		if (!string.IsNullOrEmpty(key)) value = Localization.Get(key, true);
	}

	/// <summary>
	/// Localize the widget.
	/// </summary>
	public string value
	{
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				// Get the label
				UIWidget w = GetComponent<UIWidget>();

				UILabel lbl = w as UILabel;
				UISprite sp = w as UISprite;
		
				if (lbl != null)
				{
					// Check to see if there is a UIInput, in which case the value should be applied to it instead
					UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);
					if (input != null && input.label == lbl) input.defaultText = value;
					else lbl.text = value;
				}
				else if (sp != null)
				{
					// This is a sprite -- check to see if it has a UIButton -- if so, we should change its normal state
					UIButton btn = NGUITools.FindInParents<UIButton>(sp.gameObject);
					if (btn != null && btn.tweenTarget == sp.gameObject) btn.normalSprite = value;

					// Set the sprite and perfect snap it
					sp.spriteName = value;
					sp.MakePixelPerfect();
				}
			}
		}
	}
}
