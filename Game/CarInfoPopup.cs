/*
 * A popup that shows one car in a CarInfoUI, preferring an owned Car over bare CarData, and opens
 * follow-up popups when it closes.
 */
using UnityEngine;
using System;

public class CarInfoPopup : PopupUI
{
    public CarInfoUI m_carInfoUI;

    CarInfoPopupData m_data;

    void Start()
    {
        var texts = UnityProxy.FindComponents<UILabel>(gameObject);
        LanguageHelper.AddonLanguageExt(texts);
    }

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        // The data is kept for OnDestroy; when Car is set its instance stats are shown, otherwise
        // the table CarData is used.
        var data = m_data = popupData as CarInfoPopupData;
        if (data && m_carInfoUI)
        {
            if (data.Car)
            {
                m_carInfoUI.Show(data.Car);
            }
            else
            {
                m_carInfoUI.Show(data.CarData);
            }            
        }
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    /// <summary>
    /// With isViewUnlockUI set, an unlock popup opens, built from the Car's data if present, else
    /// from CarData. The not-track variant is used only for a car whose team is Team.Real. The time
    /// attack and PvP open popups run after that popup is destroyed, or at once when no unlock view
    /// is requested.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_data && m_data.isViewUnlockUI)
        {
            var popupData = new UnlockCarInfoPopupData(!m_data.Car || !m_data.Car.Data ? m_data.CarData : m_data.Car.Data);
            var popup = PopupUI.ShowPopup(!m_data.Car || !m_data.Car.Data || m_data.Car.Data.TeamID != (int)Team.Real ? PopupType.UnlockCarInfoPopup : PopupType.UnlockNotTrackCarInfoPopup, popupData, null, null, true);
            popup.onDestoryCallback = () =>
            {
                MRUtil.ShowTimeAttackOpenPopup();
                MRUtil.ShowPvpOpenPopup();
            };
        }
        else
        {
            MRUtil.ShowTimeAttackOpenPopup();
            MRUtil.ShowPvpOpenPopup();
        }
    }
}

public class CarInfoPopupData : PopupData
{
    public CarData CarData;
    public bool isViewUnlockUI;
    public Car Car;

    /// <summary>
    /// isViewUnlockUI has no default here, while the Car constructor defaults it to false.
    /// </summary>
    public CarInfoPopupData(CarData data, bool isViewUnlockUI)
    {
        this.CarData = data;
        this.isViewUnlockUI = isViewUnlockUI;
    }

    public CarInfoPopupData(Car car, bool isViewUnlockUI = false)
    {
        this.Car = car;
        this.isViewUnlockUI = isViewUnlockUI;
    }
}
