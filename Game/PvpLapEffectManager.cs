/*
 * Plays the lap banner when a lap is passed. It works out how many laps remain, plays a matching
 * sound, sets the text, realigns the labels and restarts every tween found on the effect objects.
 * Start gathers those tweens once, so if Play ran before Start, no tweens would restart.
 */
using System.Collections.Generic;
using UnityEngine;

public class PvpLapEffectManager : RHMonoBehaviour
{    
    public GameObject[] m_effectObjects;
    public UILabel m_lapLabel;
    public UILabel m_textLabel;

    public AlignTools m_alignTools;

    //=================================================================================================================

    private List<UITweener> m_tweens = new List<UITweener>();

    //=================================================================================================================

    void Start()
    {
        for (int i = 0; i < m_effectObjects.Length; ++i)
        {
            var tweeners = m_effectObjects[i].GetComponents<UITweener>();
            m_tweens.AddRange(tweeners);
        }
    }

    public void Play(int lap)
    {
        // Laps remaining. With a total of 3 as an example, lap 2 gives index 1 and the final-lap
        // text, and lap 1 gives index 2 and "2 laps to go!".
        int index = Config.CONST_MAX_PVP_TOTAL_GOAL - lap;
        
        // The sound name is built from the remaining count, e.g. "lap_2".
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, string.Format("lap_{0}", index), false);

        Debug.Log(index);
        if (index == 1)
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "audience", false);

            if (m_textLabel)
            {
                m_textLabel.text = "Final lap!";
            }
        }
        else
        {
            if (m_lapLabel)
            {
                m_lapLabel.text = string.Format("{0}", index);
            }

            if (m_textLabel)
            {
                m_textLabel.text = "laps to go!";
            }
        }

        if (m_lapLabel)
        {
            // The number label is hidden on the final lap, where the text alone carries the
            // message.
            m_lapLabel.cachedGameObject.SetActive(index != 1);
        }

        if (m_alignTools)
        {
            // Realigns after the text changes, since the label widths change with it.
            m_alignTools.SetAllign();
        }

        for (int i = 0; i < m_effectObjects.Length; ++i)
        {
            m_effectObjects[i].SetActive(true);
        }

        for (int i = 0; i < m_tweens.Count; ++i)
        {
            m_tweens[i].ResetToBeginning();
            m_tweens[i].PlayForward();
        }
    }
}
