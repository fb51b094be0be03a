/*
 * Fills the player statistics popup with level, experience toward the level threshold, gold per
 * second, and lifetime record counts for car fusions, rare cars gained and ads watched. Each label
 * is optional and is filled only when assigned. Start passes every child label to the language
 * helper, and FinishedOpenTween reveals the content object once it is called.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

public class PlayerInfoPopup : PopupUI
{
    public GameObject   m_contentObject;
    public SkeletonAnimation[] m_decos;
    public UILabel      m_levelLabel;
    public UILabel      m_expLabel;
    public UILabel      m_goldLabel;
    public UILabel      m_carFusionLabel;
    public UILabel      m_rareCarLabel;
    public UILabel      m_adLabel;

    void Start()
    {
        List<UILabel> texts = UnityProxy.FindComponents<UILabel>(gameObject);
        LanguageHelper.AddonLanguageExt(texts);
    }

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        for (int i = 0; i < m_decos.Length; ++i)
        {
            // Decoration Spine depths sit one above the popup's LowDepth so they draw over its
            // lowest layer.
            Util.SetSpineDepth(m_decos[i], LowDepth + 1);
        }

        if (m_levelLabel)
        {
            m_levelLabel.text = string.Format("LEVEL  [0ffffc]{0}[-]", MRUser.Instance.Level);
        }

        if ( m_expLabel && MRUser.Instance.PlayerLevelData ) {
            // Shown as current experience over the Exp of the current level's data row; skipped
            // when that row is missing.
            m_expLabel.text = string.Format("[0ffffc]{0}[-]/{1}", MRUser.Instance.Exp, MRUser.Instance.PlayerLevelData.Exp);
        }

        if( m_goldLabel)
        {
            m_goldLabel.text = string.Format("{0:0.#} GOLD", UI_Singleton<GameLayer>.Instance.GoldPerSec);
        }

        if( m_carFusionLabel)
        {
            m_carFusionLabel.text = string.Format("{0}", RecordManager.Instance.Get(RecordType.FusionCar));
        }

        if (m_rareCarLabel)
        {
            m_rareCarLabel.text = string.Format("{0}", RecordManager.Instance.Get(RecordType.GainRareCar));
        }

        if (m_adLabel)
        {
            m_adLabel.text = string.Format("{0}", RecordManager.Instance.Get(RecordType.WatchAD));
        }

        // The base call comes last, after every label has been filled.
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    public void FinishedOpenTween()
    {
        if( m_contentObject)
        {
            m_contentObject.SetActive(true);
        }
    }
}
