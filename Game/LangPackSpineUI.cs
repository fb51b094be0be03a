/*
 * Sets a Spine skeleton's skin to the skinNames entry for the current language, or "default", at
 * start, on re-enable and on OnChangeLang.
 */
using UnityEngine;

public class LangPackSpineUI : MonoBehaviour 
{
	public string[] skinNames;
	public string value
	{
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				var sa = GetComponent<Spine.Unity.SkeletonAnimation>();
				if (sa != null && sa.skeleton != null)
				{
					sa.skeleton.SetSkin(value);
				}
			}
		}
	}

	public string GetSkinName()
	{
		if (skinNames != null && skinNames.Length > (int)LangPack.langType && skinNames[(int)LangPack.langType] != null)
			return skinNames[(int)LangPack.langType];

		return "default";
	}

	bool mStarted = false;

	/// <summary>
	/// Runs before Start on the first enable, so mStarted skips it until Start applies the skin.
	/// </summary>
	void OnEnable()
	{
		if (mStarted)
			OnChangeLang();
	}

	void Start()
	{
		mStarted = true;
		OnChangeLang();
	}

	public void OnChangeLang()
	{
		this.value = GetSkinName();
	}
}
