/*
 * Shows a short caster popup with an icon, a description and a sound, either for given data or for
 * a random entry of a trigger type. m_status makes it show one caster at a time: Show works only
 * while the status is Cache, sets it to Play, and Hide sets it back after two seconds or on a tap.
 */
using UnityEngine;

public class CasterManager : UI_Singleton<CasterManager>
{
    #region DataField

    public GameObject m_contentObject;
    public UITweener[] m_tweeners;
    public UISprite m_casterSprite;
    public UILabel m_textLabel;

    private CommonStatus m_status = CommonStatus.Cache;
    #endregion

    public void Show(CasterData data)
    {
        // Nothing shows when effects are turned off for the user, when there is no data, or while
        // another caster is still on screen.
        if (DH_Singleton<MRUser>.Instance.EffectEnabled && data && m_status == CommonStatus.Cache)
        {
            m_status = CommonStatus.Play;
            Util.SetUISpriteFileName(m_casterSprite, data.IconFileName, true);
            if (m_textLabel)
            {
                m_textLabel.text = data.descript;
            }

            for (int i = 0; i < m_tweeners.Length; i++)
            {
                // Every tweener is rewound first, so the intro plays from its start even if a
                // previous one had stopped partway.
                m_tweeners[i].ResetToBeginning();
                m_tweeners[i].PlayForward();
            }

            if (m_contentObject)
            {
                m_contentObject.SetActive(true);
            }

            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, data.Sound, false);
            Invoke("Hide", 2);
        }
    }

    /// <summary>
    /// The status is checked here as well so that no random caster is picked while one is showing;
    /// a trigger type with no entries passes null, and Show ignores it.
    /// </summary>
    public void Show(CasterTiriggerType type)
    {
        if (m_status == CommonStatus.Cache)
        {
            Show(CasterTable.RandomData(type));
        }
    }

    public void Hide()
    {
        if (IsInvoking("Hide"))
        {
            CancelInvoke("Hide");
        }

        // Returning to Cache is what lets the next Show through.
        m_status = CommonStatus.Cache;
        if (m_contentObject)
        {
            m_contentObject.SetActive(false);
        }
    }

    public void onClick()
    {
        Hide();
    }
}
