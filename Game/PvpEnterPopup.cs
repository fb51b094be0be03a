/*
 * Entry popup for the online versus mode. On opening it records the first visit in PlayerPrefs,
 * refreshes the badges and asks MRUtil.ValidPvpTime whether the time check passes, then shows
 * either the reset view or the check-server view. Entering runs the check again and loads the
 * PvpGameLayer scene behind a transition only when it passes. The other buttons open the FAQ, the
 * ranking and the gem shop.
 */
using UnityEngine;

public class PvpEnterPopup : PopupUI
{
    public GameObject m_resetObject;
    public GameObject m_checkServerObject;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "grandprix_popup");

        // Only the first opening sets the flag and refreshes BadgeManager; later openings skip
        // both.
        if (PlayerPrefs.GetInt(Config.SAVE_PVP_ENTER_KEY, 0) == 0)
        {
            PlayerPrefs.SetInt(Config.SAVE_PVP_ENTER_KEY, 1);
            UI_Singleton<BadgeManager>.Instance.Refresh();
        }

        Refresh();

        MRUtil.ValidPvpTime( false, (success) =>
        {
            // The two objects take opposite states, so one is shown and the other hidden once the
            // check answers.
            if (m_resetObject)
                m_resetObject.SetActive(success);
            if (m_checkServerObject != null)
                m_checkServerObject.SetActive(!success);
        });

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);        
    }

    private void joinPvp()
    {
        // The drone loop is stopped only when sound effects are on and the drone exists and is
        // playing, before the scene changes.
        if (PlayerPrefsManager.IsOnSFX() && null != UI_Singleton<DecorationManager>.Instance.m_droneObject && UI_Singleton<DecorationManager>.Instance.m_droneObject.status == CommonStatus.Play)
            SoundManager.instance.StopSound(SoundManager.SoundType.effect, SoundManager.effectSoundName.drone.ToString());

        // The scene is loaded inside the Show callback, and the transition is hidden right after
        // the load call.
        SceneTransitionManager.Instance.Show( ()=> {
            UnityEngine.SceneManagement.SceneManager.LoadScene("PvpGameLayer");
            SceneTransitionManager.Instance.Hide();
        } );
    }

    public void onClickEnter()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

        MRUtil.ValidPvpTime( true, (ret) =>
        {
            if( ret )
            {
                joinPvp();
            }
        } );
    }

    public void onClickInfo()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
        
        FaqDetailPopupData pop = new FaqDetailPopupData( FaqTable.GetData( 22 ));
        ShowPopup(PopupType.FaqDetailPopup, pop);
    }

    public void onClickRanking()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

        MRUtil.ShowPvpRankingPopup();
    }

    public void onClickShop()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
        ShopPopupData data = new ShopPopupData( ShopTabMenu.Gem );
        MRUtil.ShowShopPopup( data );
    }
}
