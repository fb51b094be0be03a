/*
 * Translates the sibling UILabel's text at Start and re-translates it in any frame where the text
 * differs from the last result; Cancel stops this.
 */
using UnityEngine;

public class LanguageExt : MonoBehaviour
{
	UILabel _text;
	string _str;

	void Awake()
	{
		_text = GetComponent<UILabel>();
	}
	
	void Start ()
	{
		if (_text != null)
		{
			_str = LanguageHelper.GetLanguage(_text.text);
			_text.text = _str;
		}
	}

	void Update ()
	{
		if (_text == null)
			return;

		if (_text.text.Equals (_str))
			return;

		replace();
	}

	void replace()
	{
		_str = LanguageHelper.GetLanguage(_text.text);
		_text.text = _str;
	}

	public void Cancel ()
	{
		_text = null;
		enabled = false;
	}
}
