/*
 * A popup that offers a doubled-gold buff for a randomly drawn number of seconds. The player pays
 * for it by watching a rewarded video or by spending m_UseDiamond diamonds. SetPopupInfo draws the
 * duration before the base setup runs. OnStart replaces the title with a sprite and writes the
 * price on the pay button. Both payment paths add m_timeSec to the user's buff and close through
 * OnClickOK.
 */
using UnityEngine;
using System;

public class DronePopup : PopupUI
{
    public UILabel m_secLabel;

    /// <summary>
    /// This duration is kept when the draw below picks no entry.
    /// </summary>
    int m_timeSec = 600;
    int m_UseDiamond = 100;

    public override void OnStart()
    {
        Transform trsTitle = this.gameObject.transform.Find("Layer/Top/Title");

        if (trsTitle != null)
        {
            trsTitle.gameObject.SetActive(false);

            // The old title is hidden, and a sprite object takes its parent and local position.
            GameObject objTitle = new GameObject();
            objTitle.transform.SetParent(trsTitle.parent);
            objTitle.transform.localPosition = trsTitle.localPosition;
            objTitle.transform.localScale = Vector3.one;
            objTitle.transform.localRotation = Quaternion.identity;
            UISpriteExt name = objTitle.AddComponent<UISpriteExt>();
            name.AtlasName = "images/img_dronbonus.prefab";
            name.Depth = 1;
        }

        Transform trs = this.gameObject.transform.Find("Layer/Bottom/Menu/PayButton/AlignTools/Text");
        if (trs != null)
        {
            UILabel label = trs.GetComponent<UILabel>();
            if (label != null)
            {
                label.text = string.Format("{0}", m_UseDiamond);
            }
        }
    }

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        //드론 음성 출력 타이틀 문구
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "sponsor_title", false);

        // Treats the rate table as cumulative buckets, lowering prob by each rate until it falls
        // below one. For example, rates 0.5, 0.3, 0.2 with prob 0.7 fail the first (0.7 ≥ 0.5),
        // then 0.2 < 0.3 picks the second time. If the rates sum to no more than prob, m_timeSec
        // keeps its old value.
        float prob = UnityEngine.Random.value;
        for (int i = 0; i < ConfigTable.DroneGoldBuffTimeRates.Length; i++)
        {
            if (prob < ConfigTable.DroneGoldBuffTimeRates[i])
            {
                m_timeSec = ConfigTable.DroneGoldBuffTimes[i];
                break;
            }

            prob -= ConfigTable.DroneGoldBuffTimeRates[i];
        }

        if (m_secLabel != null)
        {
            m_secLabel.text = string.Format("{0} 秒", m_timeSec);
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }
    
    public void onClickAd()
    {
        UI_Singleton<AdvertisementManager>.Instance.ShowRewardBasedVideo(1, (bool success) =>
        {
            // The buff is granted only when the video reports success.
            if (success)
            {
                DH_Singleton<MRUser>.Instance.AddDoubleGoldBuffTime(m_timeSec);
                DH_Singleton<RecordManager>.Instance.Add(RecordType.WatchAD);
                OnClickOK();
            }
        });
    }

    public void onClickPay()
    {
        bool success = Wealth.Instance.UseDiamond(m_UseDiamond);

        // When UseDiamond returns false, no buff is given and a shop prompt opens instead.
        if (success)
        {
            // The daily analytics count is recorded only when the key is valid.
            if (DH_Singleton<AnalyticsManager>.Instance.isValid("cash_dronbonus"))
            {
                DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.DailyCount, "cash_dronbonus", null);
            }

            DH_Singleton<MRUser>.Instance.AddDoubleGoldBuffTime(m_timeSec);
            OnClickOK();
        }
        else
        {
            ShopInducePopupData popupData = new ShopInducePopupData(LangPack.Get("ShopInducePopupDescCash"));
            PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData, () =>
            {
                ShopPopupData epd = new ShopPopupData(ShopTabMenu.Other);
                MRUtil.ShowShopPopup(epd, () =>
                {
                    Refresh();
                });
            });
        }
    }
}
