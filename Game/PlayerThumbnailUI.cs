/*
 * Draws MRUser's level and experience on NGUI widgets, once in Init, then on each OnChangeExp
 * event until disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerThumbnailUI : MonoBehaviour
{
    public UILabel m_levelLabel;
    public UIProgressBar m_progressBar;
    
    public void Init()
    {
        Refresh();

        // Only Init subscribes, so a re-enabled component stays stale until Init is called again.
        DH_Singleton<MRUser>.Instance.OnChangeExp += Instance_OnChangeExp;
    }
    void OnDisable()
    {
        DH_Singleton<MRUser>.Instance.OnChangeExp -= Instance_OnChangeExp;
    }
    private void Instance_OnChangeExp(int obj)
    {
        Refresh();
    }

    public void Refresh()
    {
        if (m_levelLabel)
        {
            m_levelLabel.text = string.Format("{0}", DH_Singleton<MRUser>.Instance.Level);
        }
        if (m_progressBar)
        {
            if (DH_Singleton<MRUser>.Instance.PlayerLevelData)
            {
                // The math is in floats because 0.92f multiplies first; for example, Exp 50 of 100
                // gives 0.08 + 0.46 = 0.54.
                m_progressBar.Set(0.08f+(0.92f * DH_Singleton<MRUser>.Instance.Exp / DH_Singleton<MRUser>.Instance.PlayerLevelData.Exp), true);
            }
            else
            {
                m_progressBar.Set(0, true);
            }
        }
    }
}
