/*
 * Shows one level-up reward. The reward type picks the icon file, name text and icon scale, the
 * amount goes into the count label, and the scale tween replays after the given delay so that
 * cells can pop in one after another.
 */
using UnityEngine;

public class PlayerLevelUpCell : RHMonoBehaviour
{
    public UILabel      m_nameLabel;
    public UILabel      m_countLabel;
    public UISprite     m_iconSprite;
    public TweenScale   m_tweenScale;

    public void Show(RewardType type, int id, int value, float delay)
    {
        cacheGameObject.SetActive(true);

        // Defaults are the enum name and the cash icon; types the switch does not list keep both,
        // and Diamond keeps the cash icon but is renamed "Cash".
        string name_eng = type.ToString();
        string iconFileName = "icon_cash";
        Vector3 iconScale = Vector3.one;
        switch (type)
        {
            case RewardType.Gold:
                iconFileName = "quest_gold";
                // The gold icon is shrunk to 0.6 of normal size.
                iconScale = Vector3.one * 0.6f;
                break;
            case RewardType.TrackSlot:
                // The icon name comes from the id, so id 3 gives "icon_track_slot_3"; the name
                // puts the track's name first, or nothing when no track row exists.
                iconFileName = string.Format("icon_track_slot_{0}", id);
                TrackData trackData = TrackTable.GetData(id);
                name_eng = (!trackData ? string.Empty : trackData.name_eng) + "\nTrack Slot";
                break;
            case RewardType.GarageSlot:
                iconFileName = "icon_garage_slot";
                name_eng = "Garage Slot";
                break;
            case RewardType.Diamond:
                name_eng = "Cash";
                break;
            case RewardType.TimeAttackTicket:
                iconFileName = "icon_ticket_timeattack";
                name_eng = "Ticket";
                break;
            case RewardType.TeamBadge:
                TeamData team = TeamTable.GetData(id);
                // A missing team row leaves the cash icon and the "TeamBadge" name.
                if (team)
                    iconFileName = team.BadgeIconFileName;
                break;
            case RewardType.Gem:
                iconFileName = "icon_victorygem";
                name_eng = "Gem Of\nVictory";
                break;
        }

        if (m_nameLabel)
        {
            m_nameLabel.text = name_eng;
        }

        if (m_countLabel)
        {
            m_countLabel.text = string.Format("{0}", value);
        }

        Util.SetUISpriteFileName(m_iconSprite, iconFileName, true);
        if( m_iconSprite)
        {
            m_iconSprite.cachedTransform.localScale = iconScale;
        }

        if( m_tweenScale)
        {
            // Resetting before the delay is set and the tween played makes a reused cell replay
            // from its start scale.
            m_tweenScale.ResetToBeginning();
            m_tweenScale.delay = delay;
            m_tweenScale.PlayForward();
        }
    }
}
