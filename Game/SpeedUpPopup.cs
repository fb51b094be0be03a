/*
 * Shows the remaining speed boost as a draining gauge and a countdown, and lets the player extend
 * it with a rewarded ad or diamonds. Refresh rebuilds everything from the user's boost end time.
 * It runs when the timer finishes, after each purchase, and on a self-scheduled Invoke for the
 * moment purchasing becomes valid again. m_isActive records whether a purchase here switched the
 * boost on, so the status effect is shown when the popup is destroyed.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class SpeedUpPopup : PopupUI
{
    [Header("Depth")]
    public SkeletonAnimation[] m_decoSpines;

    [Header("Gauge")]
    public UISprite m_gaugeSprite;
    public TweenFill m_gaugeTweenFill;
    public TimerUI m_timerUI;
    public GameObject m_iconObject;
    [Header("Deco")]
    public SkeletonAnimation m_decoCharge;

    [Header("Button")]
    public dhUIButton m_adButton;
    public dhUIButton m_cashButton;

    /// <summary>
    /// Set when a purchase here turned the boost on from off. It stays set after that and is read
    /// only in OnDestroy.
    /// </summary>
    bool m_isActive;

    void Start()
    {
        List<UILabel> uilabels = UnityProxy.FindComponents<UILabel>(gameObject);
        LanguageHelper.AddonLanguageExt(uilabels);

        // 광고버튼 이미지 제거.
        m_adButton.gameObject.SetActive(false);
        Vector3 cashBtnPos = m_cashButton.gameObject.transform.localPosition;
        cashBtnPos -= new Vector3(90, 0, 0);
        m_cashButton.gameObject.transform.localPosition = cashBtnPos;
    }

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        for (int i = 0; i < m_decoSpines.Length; i++)
        {
            // Decoration spines draw one step above the popup's LowDepth.
            Util.SetSpineDepth(m_decoSpines[i], LowDepth + 1);
        }

        //cooldown
        if (m_timerUI)
        {
            m_timerUI.setTextType(TimerUI.TextType.MMSS);
            // When the countdown ends, the gauge, icon and buttons are redrawn to match the
            // expired boost.
            m_timerUI.setFinishedCallback(() =>
            {
                Refresh();
            });
        }

        // charge
        if (m_decoCharge)
        {
            m_decoCharge.Initialize(true);
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);

        Invoke("playSoundSpeed", 1.0f);
    }

    void  playSoundSpeed  () 
    {        
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "speed", false);
    }

    public void FinishedChargeTween()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "menu", false);
        Invoke("showDecoChargeAnimation", 0.5f);
    }

    void showDecoChargeAnimation()
    {
        if (m_decoCharge)
        {
            m_decoCharge.state.SetAnimation(0, "animation", false);
        }
    }

    public void FinishedGaugeAnimation()
    {
        ShowCurrentData();
    }

    void ShowCurrentData()
    {
        Refresh();
    }

    public override void Refresh()
    {
        // Cancels any pending self-scheduled Refresh, so at most one is pending; the code below
        // may schedule a new one.
        if(IsInvoking("Refresh"))
        {
            CancelInvoke("Refresh");
        }

        base.Refresh();

        bool isActive = DH_Singleton<MRUser>.Instance.isSpeedUp();

        if(m_gaugeSprite)
        {
            m_gaugeSprite.cachedGameObject.SetActive(isActive);
        }

        if (m_gaugeTweenFill && isActive)
        {
            TimeSpan remain = DH_Singleton<MRUser>.Instance.SpeedUpEndTime - DateTime.Now;

            // Remaining time as a share of the maximum stackable time. For example, with a 1800 s
            // maximum and 900 s left, from is 0.5 × 0.8333334 ≈ 0.4167.
            float fromValue = ((float)remain.TotalSeconds /
                (Config.MAX_SPEED_UP_COUNT * Config.SPEED_UP_SEC)) * 0.8333334f; //진행바 비율 // fill에서 120,0/144,0 비율 값이 0.8333334f여서
            Debug.Log(fromValue);
            m_gaugeTweenFill.from = fromValue;
            m_gaugeTweenFill.to = 0;
            // Truncated to whole seconds so the fill reaches 0 at about the end time.
            m_gaugeTweenFill.duration = (int)remain.TotalSeconds;
            m_gaugeTweenFill.ResetToBeginning();
            m_gaugeTweenFill.PlayForward();
        }

        if (m_timerUI)
        {
            m_timerUI.stopTimer();
            // The timer is stopped and reset before it restarts, so repeated Refresh calls never
            // run two countdowns.
            m_timerUI.Reset();
            if (isActive)
            {
                m_timerUI.startTimer(DH_Singleton<MRUser>.Instance.SpeedUpEndTime, 1.0f);
            }
            else
            {
                m_timerUI.SetValue("00:00");
            }
        }

        if(m_iconObject)
        {
			m_iconObject.SetActive(isActive);
        }

        bool validSpeedup = DH_Singleton<MRUser>.Instance.validSpeedUp();

        if(!validSpeedup)
        {
            // Seconds until the remaining time falls to SPEED_UP_SEC × (MAX_SPEED_UP_COUNT − 1).
            // With 600 s per boost, a count of 3 and 1500 s left, that is 1500 − 1200 = 300, so
            // Refresh runs again in 300 s.
            int remainSec = Mathf.CeilToInt((int)(DH_Singleton<MRUser>.Instance.SpeedUpEndTime - DateTime.Now).TotalSeconds -
                Config.SPEED_UP_SEC *(Config.MAX_SPEED_UP_COUNT - 1));
			UnityEngine.Debug.Log(string.Format("speedup invoke: {0}", remainSec));
            Invoke("Refresh", remainSec);
        }

        {
            if (m_adButton)
            {
                // Both purchase buttons use the same validity check.
                m_adButton.Enabled = validSpeedup;
            }

			if(m_cashButton)
			{
				m_cashButton.Enabled = validSpeedup;
			}
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_isActive)
        {
            UI_Singleton<StatusEffectManger>.Instance.ShowSpeedUpEffect();
        }
    }

    public void onClickAD()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        // Refresh runs whether the ad succeeded or not, so the buttons are re-evaluated after
        // either outcome.
        UI_Singleton<AdvertisementManager>.Instance.ShowRewardBasedVideo(2, (bool success) =>
        {
            if (success)
            {
                // Captured before adding time, so m_isActive becomes true only when this purchase
                // started the boost.
                bool wasActive = DH_Singleton<MRUser>.Instance.isSpeedUp();
                bool isSpeedup = DH_Singleton<MRUser>.Instance.AddSpeedUpTime(Config.SPEED_UP_SEC);

                if (isSpeedup)
                {
                    DH_Singleton<RecordManager>.Instance.Add(RecordType.WatchAD, 1);
                    m_isActive = m_isActive || !wasActive;

                    DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.SpeedUpPurchase, 1 );
                    DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.SpeedUpPurchase, 1);
                }
            }
            Refresh();
        });
    }

    public void onClickCash()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        // Returns whether the diamonds were spent. If they were not, the shop prompt opens
        // instead; its OK button opens the shop's Other tab, and the shop's OK action refreshes
        // this popup.
        bool canPurchase = Wealth.Instance.UseDiamond(Config.SPEED_UP_CASH_PRICE);
        if (canPurchase)
        {
            bool wasActive = DH_Singleton<MRUser>.Instance.isSpeedUp();
            bool isSpeedup = DH_Singleton<MRUser>.Instance.AddSpeedUpTime(Config.SPEED_UP_SEC);
            if (isSpeedup)
            {
                Refresh();
                m_isActive = m_isActive || !wasActive;

                DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.SpeedUpPurchase, 1 );
                DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.SpeedUpPurchase, 1);

				if(DH_Singleton<AnalyticsManager>.Instance.isValid("cash_speed"))
				{
					DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.DailyCount,"cash_speed");
				}
            }
        }
        else
        {
            ShopInducePopupData msgData = new ShopInducePopupData(LangPack.Get("ShopInducePopupDescCash"));
            PopupUI.ShowPopup(
                PopupType.ShopInducePopup,
                msgData,
                () =>
                {
					ShopPopupData shopData = new ShopPopupData(ShopTabMenu.Other);
					Action okAction = () =>
					{
						Refresh();
					};
					MRUtil.ShowShopPopup(shopData, okAction);
                },
                null,
                true);
        }
    }
}
