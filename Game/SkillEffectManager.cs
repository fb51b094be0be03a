/*
 * Plays a short banner for a triggered skill. Show fills the icon, frame and names from SkillData,
 * moves Status from Cache to Play and schedules Hide after 1.5 seconds. Hide plays the content
 * tween. FinishedHideTweenPosition deactivates the content and returns Status to Cache, which lets
 * the next Show through.
 */
using UnityEngine;

public class SkillEffectManager : MonoBehaviour
{
	public GameObject m_contentObject;
	public UISprite m_characterIconSprite;
	public UILabel m_nameEngLabel;
	public UILabel m_nameLabel;
	public UISprite m_bgSprite;
	public UISprite m_decoSprite1;
	public UISprite m_decoSprite2;
	public TweenPosition m_contentTP;
	public TweenPosition[] m_tweenPositions;
	public CommonStatus Status = CommonStatus.Cache;

	void Start()
	{
		MRUtil.SetSkillEffectManager(this);
	}

	public void Show(SkillData data)
	{
		// Needs effects on, data given and no banner playing. In Game it must pass a roll against
		// ViewAnimationRate, and it is skipped with chance 0.8 times the rare cars' share of all
		// track slots; 5 rare of 10 slots skips 40%. In TimeAttackGame it needs play running.
		if (DH_Singleton<global::MRUser>.Instance.EffectEnabled && data
			&& Status == CommonStatus.Cache
				&& !(MRUser.Scene == Scene.Game && Random.value > data.ViewAnimationRate)
				&& !(MRUser.Scene == Scene.Game && Random.value < ((float)UI_Singleton<GameLayer>.Instance.PlayRareCarCount / ((float)Config.MAX_TRACK_FREE_SLOT + (float)Config.MAX_TRACK_PAY_SLOT) * 0.8f))
				&& (MRUser.Scene != Scene.TimeAttackGame || UI_Singleton<TimeAttackGameLayer>.Instance.isPlay)
			)
		{
			SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_ready");
            Status = CommonStatus.Play;
			if ((bool)m_contentTP)
				m_contentTP.ResetToBeginning();

			
			for (int i = 0; i < m_tweenPositions.Length; ++i)
			{
				m_tweenPositions[i].ResetToBeginning();
				m_tweenPositions[i].PlayForward();
			}

			Util.SetUISpriteFileName(m_characterIconSprite, data.EffectCharacterIconFileName, true);
			Util.SetUISpriteFileName(m_bgSprite, data.EffectFrameBGFileName);
			Util.SetUISpriteFileName(m_decoSprite1, data.EffectFrameDecoFileName1);
			Util.SetUISpriteFileName(m_decoSprite2, data.EffectFrameDecoFileName2);

			if ((bool)m_nameEngLabel)
				m_nameEngLabel.text = data.name_eng;

			if ((bool)m_nameLabel)
				m_nameLabel.text = data.name;

			if ((bool)m_contentObject)
				m_contentObject.SetActive(true);

			Invoke("Hide", 1.5f);
		}
	}

	public void Hide()
	{
		// Cancelling the pending call lets Hide be called early without running a second time.
		if (IsInvoking("Hide"))
			CancelInvoke("Hide");

		if ((bool)m_contentTP)
			m_contentTP.PlayForward();
	}

	public void FinishedHideTweenPosition()
	{
      if ((bool)m_contentObject)
                    m_contentObject.SetActive(false);
        Status = CommonStatus.Cache;
	}
}
