/*
 * Drives the head-to-head race screen. It shows a timed match intro with both decks, one panel per
 * player for lap, selected car and leader, and a play-time clock. SetMyDeck and SetEnemyDeck fill
 * both the intro panels and the in-race panels, so they should run before ShowMatchAnimation
 * reveals the intro. ShowMatchAnimation stores a callback and schedules finishMatchAnimation two
 * seconds later. That method reverses the intro tweens, drops the black cover and runs the
 * callback. SetWinner is called repeatedly during the race but plays its sound only when the
 * leader flips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PvpGameUI : UI_Singleton<PvpGameUI>
{
    /// <summary>
    /// -1 means no leader announced yet, 1 means the local player led last, 0 means the enemy did.
    /// Starting at -1 makes the first SetWinner call always play the sound.
    /// </summary>
    private int m_preWinner = -1;

    public UILabel m_playTimeLabel;
    public GameObject m_blackCoverObject;

    //=================================================================================================================
    // Match Animation

    [Header("Match Animation")]
    public PvpPlayInfoUI m_matchAnimationMyPlayerInfoUI;
    public PvpPlayInfoUI m_matchAnimationEnemyPlayerInfoUI;
    public GameObject m_matchAnimationObject;
    public UITweener[] m_matchAnimationTweeners;

    //=================================================================================================================
    // Player Status UI

    [Header("Player Status UI")]
    public PvpPlayInfoUI m_myPlayerInfoUI;
    public PvpPlayInfoUI m_enemyPlayerInfoUI;

    //=================================================================================================================
    // UI Control

    [Header("UI Control")]
    public UITweener[] m_uiControlTweener;

    /// <summary>
    /// Set by ShowMatchAnimation and run by finishMatchAnimation, which hands control back to
    /// whoever started the intro.
    /// </summary>
    private Action m_matchAnimationFinishedCallback = null;

    //=================================================================================================================

    //=================================================================================================================

    public void Show()
    {
        // Show plays the control tweens forward, and Hide plays the same tweens in reverse, so the
        // two mirror each other.
        for (int i = 0; i < m_uiControlTweener.Length; ++i)
        {
            m_uiControlTweener[i].PlayForward();
        }
    }

    public void Hide()
    {
        for (int i = 0; i < m_uiControlTweener.Length; ++i)
        {
            m_uiControlTweener[i].PlayReverse();
        }

        if (m_myPlayerInfoUI)
        {
            m_myPlayerInfoUI.Hide();
        }
        if (m_enemyPlayerInfoUI)
        {
            m_enemyPlayerInfoUI.Hide();
        }
    }

    public void SetPlayTime(float time)
    {
        if (m_playTimeLabel)
        {
            // Minutes appear only once time exceeds one minute: 75.5 s gives "01:15.500" and 42.25
            // s gives "42.250". Exactly 60 s takes the else branch, and 60 % 60 prints "00.000".
            if (time / 60 > 1f)
            {
                m_playTimeLabel.text = string.Format("{0:00}:{1:00.000}", (int)(time / 60), time % 60);
            }
            else
            {
                m_playTimeLabel.text = string.Format("{0:00.000}", time % 60);
            }
        }
    }

    public void ClearPlayerTime()
    {
        if (m_playTimeLabel)
        {
            // Uses the same seconds-only format that SetPlayTime shows under a minute.
            m_playTimeLabel.text = "00.000";
        }
    }

    public void ShowMatchAnimation(Action finishCallback)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "merge_start", false);

        if (m_blackCoverObject)
        {
            m_blackCoverObject.SetActive(true);
        }

        m_matchAnimationFinishedCallback = finishCallback;

        if (m_matchAnimationObject)
        {
            m_matchAnimationObject.SetActive(true);
        }

        // Rewinding first makes the intro replay from its start each match, rather than resuming
        // from wherever the last reverse stopped.
        for (int i = 0; i < m_matchAnimationTweeners.Length; ++i)
        {
            m_matchAnimationTweeners[i].ResetToBeginning();
            m_matchAnimationTweeners[i].PlayForward();
        }

        // Invoke finds the method by name, so renaming finishMatchAnimation without changing this
        // string would stop the intro from ever finishing.
        Invoke("finishMatchAnimation", 2f);
    }

    private void finishMatchAnimation()
    {
        for (int i = 0; i < m_matchAnimationTweeners.Length; ++i)
        {
            m_matchAnimationTweeners[i].PlayReverse();
        }

        // Cancels a still-pending scheduled call, for example when this runs before the two
        // seconds are up, so the finish steps do not run a second time.
        if (IsInvoking("finishMatchAnimation"))
        {
            CancelInvoke("finishMatchAnimation");
        }

        if (m_blackCoverObject)
        {
            m_blackCoverObject.SetActive(false);
        }

        if (m_matchAnimationFinishedCallback != null)
        {
            m_matchAnimationFinishedCallback();
        }
    }

    /// <summary>
    /// The local name comes from MRUser and the trophy count from the static PvpManager.PVP_SCORE,
    /// not from the arguments.
    /// </summary>
    public void SetMyDeck(Dictionary<int, Car> deck, TeamBuff teamBuff)
    {
        if (m_matchAnimationMyPlayerInfoUI)
        {
            m_matchAnimationMyPlayerInfoUI.Set(deck, MRUser.Instance.Nickname, PvpManager.PVP_SCORE);
        }

        if (m_myPlayerInfoUI)
        {
            m_myPlayerInfoUI.Set(deck, MRUser.Instance.Nickname, PvpManager.PVP_SCORE);
            m_myPlayerInfoUI.SetTeamBuff(teamBuff);
        }
    }

    public void SetEnemyDeck(Dictionary<int, Car> deck, TeamBuff teamBuff, PvpUser enemy)
    {
        // With no enemy object nothing is filled, and the enemy panels keep whatever they showed
        // before.
        if (enemy)
        {
            if (m_matchAnimationEnemyPlayerInfoUI)
            {
                m_matchAnimationEnemyPlayerInfoUI.Set(deck, enemy.Nickname, enemy.Score);
            }

            if (m_enemyPlayerInfoUI)
            {
                m_enemyPlayerInfoUI.Set(deck, enemy.Nickname, enemy.Score);
                m_enemyPlayerInfoUI.SetTeamBuff(teamBuff);
            }
        }
    }

    public void SetMyLap(int lap)
    {
        if (m_myPlayerInfoUI)
        {
            m_myPlayerInfoUI.SetLap(lap);
        }
    }

    public void SetEnemyLap(int lap)
    {
        if (m_enemyPlayerInfoUI)
        {
            m_enemyPlayerInfoUI.SetLap(lap);
        }
    }

    public void SetMySelectCar(int index)
    {
        if (m_myPlayerInfoUI)
        {
            m_myPlayerInfoUI.SetSelectIndex(index);
        }
    }

    public void SetEnemySelectCar(int index)
    {
        if (m_enemyPlayerInfoUI)
        {
            m_enemyPlayerInfoUI.SetSelectIndex(index);
        }
    }

    public void ShowPlayerStatsUI()
    {
        if (m_myPlayerInfoUI)
        {
            m_myPlayerInfoUI.Show();
        }

        if (m_enemyPlayerInfoUI)
        {
            m_enemyPlayerInfoUI.Show();
        }
    }

    public void SetWinner(bool my)
    {
        // Maps the bool to 1 or 0 to compare with m_preWinner, so the impact sound plays only when
        // the leader changes.
        if (m_preWinner != (my ? 1 : 0))
        {
            m_preWinner = (my ? 1 : 0);

            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "vs_impact", false);
        }

        // Exactly one panel is enlarged and given the first-place badge, while the other shrinks
        // and gets second (see PvpPlayInfoUI.SetScale).
        if (m_myPlayerInfoUI)
        {
            m_myPlayerInfoUI.SetScale(my);
        }

        if (m_enemyPlayerInfoUI)
        {
            m_enemyPlayerInfoUI.SetScale(!my);
        }
    }
}
