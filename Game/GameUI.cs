/*
 * Drives the main in-game HUD from the shared managers and user state. Init sets the speed-up,
 * quick-merge and sponsor timers to re-run their own update methods when they finish, then fills
 * every widget once. Refresh later reapplies the car price and quick-merge button. Speed-up state
 * flows from MRUser through updateSpeedTimer into the timer text, particle, button animation and
 * background music; that method also runs when the OnChangeSpeedUp or OnChangeEffectEnabled
 * messages arrive by name. Button handlers play a click sound, then open a popup or spend gold or
 * diamonds through Wealth before updating the HUD.
 */
using UnityEngine;
using System;

public class GameUI : UI_Singleton<GameUI>
{
    [Header("Garage")]
    public Spine.Unity.SkeletonAnimation m_garageSpine;
    public GameObject m_garageLayerObject;

    [Header("TrackGold")]
    public UILabel m_trackGoldPerSecLabel;

    [Header("Player")]
    public PlayerThumbnailUI m_playerThumbnailUI;

    [Header("Speed")]
    public TimerUI m_speedTimeUI;
    public GameObject m_speedUpParticle;
    public GameObject m_tempSakuraParticle;
    public Spine.Unity.SkeletonAnimation m_speedupBtnSpine;

    [Header("Purchase Car")]
    public dhUIButton m_purchaseCarButton;

    [Header("Sell")]
    public Transform m_sellTrans;
    public GameObject m_sellObject;
    public ParticleSystem m_sellCoinParticle;
    public FinishEffectObject m_sellEffectObject;

    [Header("Quick Merge")]
    public TimerUI m_quickMergeTimerUI;
    public GameObject m_quickMergeEffectObject;
    public GameObject m_quickMergeButtonObject;

    [Header("Drop Down Menu")]
    public GameObject m_dropDownMenuCenterObject;
    public dhUIButton m_dropDownMenuButton;
    public dhUIButton m_rareBoxButton;
    public GameObject m_timeAttackButtonLockObject;
    public GameObject m_pvpButtonLockObject;

    [Header("Sponsor")]
    public UISprite m_sponsorButtonSprite;
    public GameObject m_sponsorTimeFrameObject;
    public TimerUI m_sponsorTimerUI;

    [Header("Other")]
    public GameObject m_CheatButton;

    /// <summary>
    /// Starts true, so the first onClickGarage hides the garage and sets the button animation to
    /// "off".
    /// </summary>
    bool isShowGarage = true;

    /// <summary>
    /// Open state of the drop-down menu. SetDropDownMenuVisible flips its objects instead of
    /// setting them, so this flag only matches what is on screen while every change goes through
    /// onClickDropDown or HideDropDownMenu.
    /// </summary>
    bool m_dropDownMenuOpen = false;
    /// <summary>
    /// Stays null until UpdateRareBox or onClickBuyRareBox first looks it up in ShopTable; the
    /// result is reused after that.
    /// </summary>
    ShopData m_rareBoxShopData;

    public bool IsDropDownMenuOpen { get { return m_dropDownMenuOpen; } }

    public void Init()
    {
        // Language extensions are applied to every UILabel under this object before any text is
        // set below.
        var labels = UnityProxy.FindComponents<UILabel>(gameObject);
        LanguageHelper.AddonLanguageExt(labels);

        if (m_playerThumbnailUI != null)
        {
            m_playerThumbnailUI.Init();
        }

        if (m_speedTimeUI != null)
        {
            m_speedTimeUI.setTextType(TimerUI.TextType.MMSS);
            // When the speed-up countdown ends, the broadcast lets listeners such as
            // OnChangeSpeedUp re-read the speed state, and the track's gold per second is
            // recomputed.
            m_speedTimeUI.setFinishedCallback(() => {
                UIRoot.Broadcast("OnChangeSpeedUp");
                UI_Singleton<GameLayer>.Instance.UpdateTrackGoldPerSec();
            });
        }

        if (m_quickMergeTimerUI != null)
        {
            m_quickMergeTimerUI.setTextType(TimerUI.TextType.MMSS);
            m_quickMergeTimerUI.setFinishedCallback(() => {
                UpdageQuickMerge();
            });
        }

        if (m_sponsorTimerUI != null)
        {
            m_sponsorTimerUI.setTextType(TimerUI.TextType.MMSS);
            m_sponsorTimerUI.setFinishedCallback(() => { 
                updateSponsorButton(); 
            });
        }

        // These first updates run after the finish callbacks are set, so any timer started here
        // already has its callback when it ends.
        updateSpeedTimer();
        UpdageQuickMerge();
        updateSponsorButton();
        Refresh();
    }

    /// <summary>
    /// Only the car price and the quick-merge button are reapplied here; the timers keep running
    /// untouched.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        updatePurchaseCar();
        RefreshQuickMerge();
    }

    public void RefreshQuickMerge()
    {
        // A missing button reference skips the check. Otherwise the button is visible exactly when
        // CarManager reports quick merge as open.
        if (m_quickMergeButtonObject != null)
        {
            bool isOpenQuickMerge = DH_Singleton<CarManager>.Instance.IsOpenQuickMerge();
            if (isOpenQuickMerge)
            {
                m_quickMergeButtonObject.SetActive(true);
            }
            else
            {
                m_quickMergeButtonObject.SetActive(false);
            }
        }
    }

    private void updatePurchaseCar()
    {
        if (m_purchaseCarButton!=null)
        {
            m_purchaseCarButton.SetValue(string.Format("{0}", DH_Singleton<RecordManager>.Instance.CarPurchasePrice));
        }
    }

    /// <summary>
    /// Shows the quick-merge effect while MRUser reports quick merge active. It runs at Init and
    /// again when the quick-merge timer finishes, so the effect turns off at expiry.
    /// </summary>
    public void UpdageQuickMerge()
    {
        if(m_quickMergeEffectObject != null)
        {
            bool isAuto = DH_Singleton<MRUser>.Instance.isQuickMerge();
            m_quickMergeEffectObject.SetActive(isAuto);
        }
    }
    
    public void UpdateRareBox()
    {
        // If the lookup fails, the label is left as it was and the lookup is retried on the next
        // call.
        if (!m_rareBoxShopData)
        {
            m_rareBoxShopData = ShopTable.GetData(Config.CONST_SUPER_RARE_BOX_SHOP_ID);
        }

        if (m_rareBoxShopData && m_rareBoxButton)
        {
            m_rareBoxButton.SetValue(string.Format("{0}", m_rareBoxShopData.Price));
        }
    }

    public void SetTrackGoldPerSec(float v)
    {
        if (m_trackGoldPerSecLabel)
        {
            // "0.#" keeps at most one decimal place and drops a trailing zero, e.g. 12.34 gives
            // "12.3G PER SEC" and 5.0 gives "5G PER SEC".
            m_trackGoldPerSecLabel.text = string.Format("{0:0.#}G PER SEC", v);
        }
    }

    public bool IsNearDistanceSell(Vector3 pt)
    {
        // Used for drag-to-sell: a point 0.1 world units from the sell transform counts as near,
        // one 0.2 away does not. It is always false when no sell transform is assigned.
        return m_sellTrans ? Vector3.Distance(pt, m_sellTrans.position) < 0.15f : false;
    }

    public void SetSellVisible(bool b)
    {
        if(m_sellObject)
        {
            m_sellObject.SetActive(b);
        }
    }

    void OnChangeSpeedUp()
    {
        updateSpeedTimer();
    }

    void OnChangeEffectEnabled()
    {
        updateSpeedTimer();
    }

    void updateSpeedTimer()
    {
        if(m_speedTimeUI)
        {
            // The timer is stopped and reset first so that repeated calls never leave an old
            // countdown running alongside the new one.
            m_speedTimeUI.stopTimer();
            m_speedTimeUI.Reset();

            if (DH_Singleton<MRUser>.Instance.isSpeedUp())
            {
                m_speedTimeUI.startTimer(DH_Singleton<MRUser>.Instance.SpeedUpEndTime, 1f);
            }
            else
            {
                // With no active speed-up, the timer slot shows the "SPEEDX2" text instead of a
                // countdown.
                m_speedTimeUI.SetValue("SPEEDX2");
            }
        }

        if (m_speedUpParticle)
        {
            // The particle needs both the effects setting and an active speed-up, which is why the
            // effect-setting change message also lands here.
            m_speedUpParticle.gameObject.SetActive(DH_Singleton<MRUser>.Instance.EffectEnabled && DH_Singleton<MRUser>.Instance.isSpeedUp());
        }

        if (m_speedupBtnSpine)
        {
            // The skeleton is reinitialised before the looping "on" or "off" animation is set on
            // track 0.
            m_speedupBtnSpine.Initialize(true);
            m_speedupBtnSpine.state.SetAnimation(0, DH_Singleton<MRUser>.Instance.isSpeedUp() ? "on" : "off", true);
        }

        if (PlayerPrefsManager.IsOnMusic())
        {
            string bgmName = DH_Singleton<MRUser>.Instance.isSpeedUp()
                ? SoundManager.bgmSoundName.bgm_speed.ToString()
                : SoundManager.bgmSoundName.bgm_ingame.ToString();

            // The background music is restarted only when the wanted track differs from the
            // current one, so repeated calls keep the same music playing without a restart.
            if (!SoundManager.instance.GetPreBgmName().Equals(bgmName))
            {
                SoundManager.instance.StopBgm();
                SoundManager.instance.PlayBgm(SoundManager.SoundType.bgm, bgmName, 1f);
            }
        }
    }

    void updateSponsorButton()
    {
        // Any pending scheduled call to this method is cancelled first, so at most one delayed
        // refresh is ever queued.
        if (IsInvoking("updateSponsorButton"))
        {
            CancelInvoke("updateSponsorButton");
        }

        var vaild = DH_Singleton<MRUser>.Instance.ValidSponsor();
        if (m_sponsorTimerUI)
        {
            m_sponsorTimerUI.stopTimer();
            m_sponsorTimerUI.Reset();

            if (!vaild)
            {
                // The next free sponsor reward comes at the last reward time plus the interval.
                // The countdown runs to that moment, and a refresh is scheduled two seconds after
                // it. For example, 59.7 s remaining truncates to 59, which gives a 61 s delay.
                var endTime = DH_Singleton<MRUser>.Instance.LastSponsorGainRewardTime.AddSeconds(Config.CONST_SPONSOR_INTERVAL_SEC);
                var remainTime = endTime - DateTime.Now;
                m_sponsorTimerUI.startTimer(endTime, 1f);
                Invoke("updateSponsorButton", (int)remainTime.TotalSeconds + 2);
            }
            else
            {
                // Once the sponsor reward is available, the countdown is replaced with "FREE".
                m_sponsorTimerUI.SetValue("FREE");
            }
        }
    }

    public void ShowSellCoinEffect(int gold)
    {
        if (DH_Singleton<MRUser>.Instance.EffectEnabled && m_sellCoinParticle)
        {
            m_sellCoinParticle.gameObject.SetActive(true);
            m_sellCoinParticle.Play();
        }

        // The finish effect is placed at the coin particle's position even when effects are off,
        // so m_sellCoinParticle must be assigned whenever m_sellEffectObject is.
        if (m_sellEffectObject)
            m_sellEffectObject.Show(WealthType.Gold, 0, gold, 0, m_sellCoinParticle.transform.position);
    }

    #region Event - Button Click
    public void onClickPlayerInfo()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);        
        PopupUI.ShowPopup(PopupType.PlayerInfoPopup);
    }

    public void onClickGarage()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_garage", false);
        // The flag flips first, and both the GarageUI visibility and the button animation follow
        // it.
        isShowGarage = !isShowGarage;
        if (isShowGarage)
        {
            UI_Singleton<GarageUI>.Instance.Show();
        }
        else
        {
            UI_Singleton<GarageUI>.Instance.Hide();
        }

        if (m_garageSpine)
        {
            m_garageSpine.Initialize(true);
            m_garageSpine.state.SetAnimation(0, isShowGarage ? "on" : "off", true);
        }
    }

    public void onClickQuest()
    {
    }

    public void onClickSpeedUP()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "menu", false);
        PopupUI.ShowPopup(PopupType.SpeedUpPopup);
    }

    public void onClickBuyCar()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        // The method first checks for a free Normal garage slot; gold is spent only when one
        // exists. A result of -1 means none, which shows the garage-full warning instead.
        if (-1 < DH_Singleton<CarManager>.Instance.GetEmptySlot(GarageType.Normal, 0, false, false))
        {
            bool isBuyingCar = Wealth.Instance.UseGold(DH_Singleton<RecordManager>.Instance.CarPurchasePrice);
            if (isBuyingCar)
            {
                //#1 Not tier up case
                bool isTierUp = false;
                int nGrade = 1;
                
                //#2 Tier up Case - tier is 2
                Buff buff = DH_Singleton<BuffManager>.Instance.GetBuff(SkillType.CarPurchaseTierUp);
                // Random.value lies between 0 and 1, so a CarPurchaseTierUp buff with Value 0.25
                // gives a grade 2 car about one purchase in four. Without the buff the grade stays
                // 1.
                if (buff && UnityEngine.Random.value < buff.Value)
                {
                    isTierUp = true;
                    nGrade = 2;
                }
                
                //#3 Add car
                Car car = DH_Singleton<CarManager>.Instance.AddCar(nGrade, -1, false, -1);
                if (car)
                {
                    CarSlot carSlot =
                    UI_Singleton<GarageUI>.Instance.GetCarSlot(GarageType.Normal, 0, car.SlotIndex);
                    if (carSlot)
                    {
                        // Quest and achievement progress are counted only when both the car and
                        // its Normal garage slot were found.
                        carSlot.SetCar(car);
                        carSlot.AnimationAppearCarEffect();
                        if (isTierUp)
                        {
                            carSlot.ShowAlert(LangPack.Get("SelfAlertTierUpBuff"));
                        }

                        DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.CarPurchase, 1, car.Data.id);
                        DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.CarPurchase, 1, 0);
                    }
                }
                
                // The purchase is recorded after every successful payment, even if no car came
                // back. updatePurchaseCar then rereads CarPurchasePrice into the button.
                DH_Singleton<RecordManager>.Instance.PurchaseCar();
                updatePurchaseCar();
            }
            else
            {
                UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, LangPack.Get("AlertWarningLackGold"));
            }
        }
        else
        {
            UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, LangPack.Get("AlertWarningNormalGarageSlot"));
        }
    }

    public void onClickUpgrade()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "menu", false);
        // Touch input is flagged invalid just before the upgrade popup opens.
        UICamera.ValidTouch = false;
        PopupUI.ShowPopup(PopupType.UpgradePopup);
    }

    public void onClickQuickMerge()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        // Auto-merge runs only while MRUser reports quick merge as active; otherwise the click
        // only plays the sound.
        if (DH_Singleton<MRUser>.Instance.isQuickMerge())
        {
            UI_Singleton<GarageUI>.Instance.AutoMergeCar();
        }
    }

    public void onClickSponsor()
    {
        if (DH_Singleton<MRUser>.Instance.ValidSponsor())
        {
            // The sponsor button is refreshed when the popup is destroyed, so a claimed reward
            // restarts the countdown from the new reward time.
            PopupUI popup = PopupUI.ShowPopup(PopupType.SponsorPopup);
            popup.onDestoryCallback = () => {
                updateSponsorButton();
            };
        }
    }

    public void onClickSell()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        UI_Singleton<AlertManager>.Instance.Show(AlertType.Normal, LangPack.Get("AlertSellDesc"));
    }

    public void onClickCheat()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        PopupUI.ShowPopup(PopupType.CheatPopup);
    }

    public void onClickDropDown()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        m_dropDownMenuOpen = !m_dropDownMenuOpen;
        SetDropDownMenuVisible(m_dropDownMenuOpen);
    }

    private void SetDropDownMenuVisible(bool b)
    {
        // The Message and Notice sub-objects under "Mini" are switched off on every open and every
        // close.
        UnityProxy.SetGameObjectActive(m_dropDownMenuCenterObject, "Mini/Message", false);
        UnityProxy.SetGameObjectActive(m_dropDownMenuCenterObject, "Mini/Notice", false);

        if (m_dropDownMenuButton)
        {
            // The button's Enabled state and the menu object's active state are flipped rather
            // than set from the argument, so they stay in step with m_dropDownMenuOpen only if
            // they start that way.
            m_dropDownMenuButton.Enabled = !m_dropDownMenuButton.Enabled;
        }

        if (m_dropDownMenuCenterObject)
        {
            m_dropDownMenuCenterObject.SetActive(!m_dropDownMenuCenterObject.activeSelf);
        }

        if (m_timeAttackButtonLockObject)
        {
            // Time attack stays locked while the saved key is 0, or missing, since 0 is the
            // default.
            bool isFirst = PlayerPrefs.GetInt(Config.SAVE_TIME_ATTACK_OPEN_KEY, 0) == 0;
            m_timeAttackButtonLockObject.SetActive(isFirst);
        }

        if (m_pvpButtonLockObject)
        {            
            // The PvP lock object is turned on every time.
            m_pvpButtonLockObject.SetActive(true);
        }
    }

    public void HideDropDownMenu()
    {
        // The guard prevents a toggle while the menu is already closed, because that toggle would
        // flip the objects back open.
        if (m_dropDownMenuOpen)
        {
            m_dropDownMenuOpen = false;
            SetDropDownMenuVisible(m_dropDownMenuOpen);
        }
    }

    public void onClickSetting()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        PopupUI.ShowPopup(PopupType.SettingPopup);
    }

    public void onClickAchievement()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        PopupUI.ShowPopup(PopupType.AchievementPopup);
    }

    public void onClickTrack()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "menu", false);
        PopupUI.ShowPopup(PopupType.TrackPopup);
    }

    public void onClickAttendance()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        PopupUI.ShowPopup(PopupType.AttendancePopup);
    }

    public void onClickCarGuide()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        PopupUI.ShowPopup(PopupType.CarGuidePopup);
    }

    public void onClickShop()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        MRUtil.ShowShopPopup(null, null);
    }

    public void onClickMessage()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);

        // The popup opens only inside the callback, after messages are fetched and badge counts
        // are refreshed.
        DH_Singleton<MessageManager>.Instance.GetMessages(result =>
        {
            UI_Singleton<BadgeManager>.Instance.Refresh();
            PopupUI.ShowPopup(PopupType.MessagePopup);
        });
    }

    public void onClickHelp()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        PopupUI.ShowPopup(PopupType.HelpPopup);
    }

    public void onClickBuyRareBox()
    {
        // Same lazy lookup as UpdateRareBox. If it still fails, the click does nothing, not even a
        // sound.
        if (!m_rareBoxShopData)
        {
            m_rareBoxShopData = ShopTable.GetData(Config.CONST_SUPER_RARE_BOX_SHOP_ID);
        }

        if (!m_rareBoxShopData)
        {
            return;
        }

        // On success the box's reward pool is granted once, and a daily analytics count is
        // recorded when that key is valid.
        bool success = Wealth.Instance.UseDiamond(m_rareBoxShopData.Price);
        if (success)
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "buy", false);
            MRUtil.ReceiveRewardPool(m_rareBoxShopData.RewardPoolData, 1, 0);

            if (DH_Singleton<AnalyticsManager>.Instance.isValid("cash_superrarebox"))
            {
                DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.DailyCount, "cash_superrarebox", null);
            }
        }
        else
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
            ShopInducePopupData data = new ShopInducePopupData(LangPack.Get("ShopInducePopupDescCash"));
            // When diamonds are short, an induce popup is shown. Its confirm callback opens the
            // shop on the Other tab and runs Refresh through the shop popup's callback.
            PopupUI.ShowPopup(PopupType.ShopInducePopup, data, () => {
                ShopPopupData shopPopupData = new ShopPopupData(ShopTabMenu.Other);
                MRUtil.ShowShopPopup(shopPopupData, () => {
                    Refresh();
                });
            }, null, false);
        }
    }

    public void onClickFaq()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        PopupUI.ShowPopup(PopupType.FaqPopup);
    }

    public void onClickNotice()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
    }

    public void onClickTimeAttack()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
        // Uses the same saved key as the drop-down lock overlay, so the alert and the overlay
        // agree on what is locked.
        bool isLock = PlayerPrefs.GetInt(Config.SAVE_TIME_ATTACK_OPEN_KEY, 0) == 0;

        if (isLock)
        {
            UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, LangPack.Get("TimeAttackLockDesc"));
        }
        else
        {
            PopupUI.ShowPopup(PopupType.TimeAttackEnterPopup);    
        }        
    }

    public void onClickPvp()
    {
    }

    #endregion
}
