/*
 * Applies localized content to the NGUI widget on the same object. OnChangeLang looks up the key
 * through LangPack and passes the result to the value setter, which updates a label's text and
 * font, an input's default text, or a sprite's name or atlas. Start runs the first pass, and
 * OnEnable repeats it only after that.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LangPackUI : MonoBehaviour
{
	public string key;
	public bool isChangeAtlas;

	public UISprite labelBackGround;

	public bool isOnlyFontChange;
	public bool isChangeUpper;
	public UnityEngine.Font[] fonts;

	// 다른 언어의 키로 처리하지 않기 위한 언어 종류
	public LangPack.LangType IgnoreLangType = LangPack.LangType.OutOfIndex;	

	/// <summary>
	/// Set by Start so that OnEnable skips the first enable, which Unity calls before Start.
	/// </summary>
	bool mStarted = false;
	public string value
	{
		set
		{
			// Empty text is ignored, which is why the ignored-language case writes a single space
			// instead.
			if (string.IsNullOrEmpty(value)) return;

			var widget = GetComponent<UIWidget>();
			var label = widget as UILabel;
			var sp = widget as UISprite;

			if (label != null)
			{
				var input = NGUITools.FindInParents<UIInput>(label.gameObject);
				var font = GetFont();
				// When this label is the one shown by an ancestor UIInput, the value becomes that
				// input's default text and no font is applied.
				if (input != null && input.label == label)
				{
					input.defaultText = value;
				}
				else
				{
					if(isChangeUpper)
						label.text = value.ToUpper();
					else
						label.text = value;

					if (font != null)
					{
						label.trueTypeFont = font;
                    }
						
				}
			}
			else if (sp != null)
			{
				if (isChangeAtlas)
				{
					sp.atlas = ResourcesManager.LoadAtlas(value);
				}
				else
					sp.spriteName = value;
				sp.MakePixelPerfect();
			}
		}
	}

	public UnityEngine.Font GetFont()
	{
		UnityEngine.Font retFont;
		// Example: with langType cast to 2, fonts needs at least three entries with a non-null
		// third one. Otherwise the shared LangPack font is used, or the "Title" font when
		// uppercasing.
		if (fonts != null && fonts.Length > (int)LangPack.langType && fonts[(int)LangPack.langType] != null)
		{
			retFont = fonts[(int)LangPack.langType];
		}
		else
		{
			if(!isChangeUpper)
				retFont = LangPack.GetFont();
			else
				retFont = LangPack.fonts ["Title"];
		}
		return retFont;
	}

	void OnEnable()
	{
		if (mStarted)
		{
			OnChangeLang();
		}
	}

	void Start()
	{
		mStarted = true;
		OnChangeLang();
	}

	public void OnChangeLang()
	{
		if (!isOnlyFontChange)
		{
			// An empty key is taken from the label's current text, so the text set in the scene
			// serves as the key from then on.
			if (string.IsNullOrEmpty(key))
			{
				var label = GetComponent<UILabel>();
				if (label != null)
				{
					key = label.text;
				}
			}

			if (LangPack.langType == IgnoreLangType)
			{
				value = " ";
			}
			else
			{
				if (!string.IsNullOrEmpty(key))
				{
					value = LangPack.Get(key);
				}
			}
		}
		else
		{
			var label = GetComponent<UILabel>();
			if (label != null)
			{
				var font = GetFont();
				if (font != null)
				{
					label.trueTypeFont = font;
				}

				if(isChangeUpper)
					label.text = label.text.ToUpper ();
			}                
		}
	}
}
