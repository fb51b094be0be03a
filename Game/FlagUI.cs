/*
 * A pooled flag effect driven in two steps: Show activates it from Cache and rewinds its tweens
 * without playing them, Play plays a buff sound and runs the tweens forward, and Hide deactivates
 * it back to Cache.
 */
using UnityEngine;

public class FlagUI : RHMonoBehaviour
{
	#region Member Variable

	public UITweener[] m_tweener = null;

    public CommonStatus Status = CommonStatus.Cache;
	#endregion

	#region Public Function

	public void Show()
	{
        if (Status != CommonStatus.Cache)
            return;

        Status = CommonStatus.Play;
        cacheGameObject.SetActive(true);
        for (int i = 0; i < m_tweener.Length; i++)
		{
			m_tweener[i].ResetToBeginning();
		}
	}

	public void Play()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_buff");
		for (int i = 0; i < m_tweener.Length; i++)
		{
			m_tweener[i].PlayForward();
		}
	}

	public void Hide()
	{
		cacheGameObject.SetActive(false);
        Status = CommonStatus.Cache;
    }
	#endregion

	#region Callback Function

	#endregion
}
