/*
 * Binds one achievement to a reusable list row. Show stores the achievement and a callback, then
 * Refresh draws the title, value/goal text, progress bar and claim button. A click claims through
 * Achievement.onReward, saves via AchievementManager, plays the Spine reward effect and fires the
 * callback so the owning popup can update.
 */


using Spine.Unity;

using System;


using Debug = UnityEngine.Debug;

public class AchievementCell : UnityEngine.MonoBehaviour
{
    public UILabel m_titleLabel;
    public UILabel m_valueLabel;
    public UIProgressBar m_progressBar;
    public dhUIButton m_button;
    public SkeletonAnimation m_rewardEffect;

    #region implements
    private Achievement m_data = null;
    private Action m_refreshCallback = null;
    #endregion


    /// <summary>
    /// -1 marks that the effect depth has not been set yet. Only the first Show applies its depth;
    /// later calls on a reused cell keep it.
    /// </summary>
    private int m_preDepth = -1;

    #region functions
    public void Show(Achievement data, int depth, Action refreshCallback)
    {
        m_data = data;
        m_refreshCallback = refreshCallback;

        if (m_preDepth == -1)
        {
            m_preDepth = depth;
            Util.SetSpineDepth(m_rewardEffect, depth);
        }

        if (data)
        {
            if(m_titleLabel)
            {
                m_titleLabel.text = data.Data.name;
            }
            if(m_button)
            {
                m_button.SetValue(string.Format("{0}", data.Data.RewardValue));
            }
        }
        
        Refresh();
    }

    public void Refresh()
    {
        if(m_data)
        {
            if(m_valueLabel)
            {
                // Shows for example "30/45" for value 30 and goal 45.
                m_valueLabel.text = string.Format("{0}/{1}", m_data.value, m_data.GetGoal());
            }

            if(m_progressBar)
            {
                m_progressBar.Set(m_data.GetPercent(), true);
            }

            if(m_button)
            {
                // Enabled only while a claim is pending.
                m_button.Enabled = (m_data.status == Achievement.Status.Complete);
            }
        }
    }

    #endregion

    #region event

    /// <summary>
    /// 클릭 이벤트
    /// </summary>
    public void onClick()
    {
        Debug.Log("OnClick");
        // Saving, redrawing, the effect and the callback run only when onReward paid out, which
        // needs status Complete.
        if (m_data && m_data.onReward()==true)
        {
            DH_Singleton<AchievementManager>.Instance.saveAchievements();
            Refresh();

            if(m_rewardEffect)
            {
                m_rewardEffect.gameObject.SetActive(true);
                // Reinitializing resets the skeleton so the non-looping "animation" replays from
                // its start on every claim.
                m_rewardEffect.Initialize(true);
                m_rewardEffect.state.SetAnimation(0, "animation", false);
            }

            if(m_refreshCallback != null)
            {
                m_refreshCallback();
            }
        }
    }

    #endregion
}
