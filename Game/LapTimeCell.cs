/*
 * A pooled row that shows one lap's number and time. Show activates it and fills the labels, Play
 * slides it along the tween path at its current height, and Hide deactivates it and marks it Cache
 * for reuse.
 */
using UnityEngine;

public class LapTimeCell : RHMonoBehaviour
{
    public CommonStatus Status = CommonStatus.Cache;

    public UILabel m_titleLabel;
    public UILabel m_timeLabel;
    public TweenPosition m_tweenPosition;

    public void Show(int lap, float time)
    {
        Status = CommonStatus.Play;

        cacheGameObject.SetActive(true);

        if (m_titleLabel)
        {
            m_titleLabel.text = string.Format("{0} LAP", lap);
        }

        // Example: 83.5 seconds gives min 1 and sec 23.5, shown as 01:23.500.
        int min = (int)(time / 60);
        float sec = time % 60;
        if (m_timeLabel)
        {
            m_timeLabel.text = string.Format("{0:00}:{1:00.000}", min, sec);
        }
    }

    public void Play()
    {
        if (m_tweenPosition)
        {
            // Only x and z come from the tween's endpoints. y is replaced by the cell's current
            // height, so the slide stays on its own row.
            var pos = m_tweenPosition.from;
            pos.y = cacheTransform.localPosition.y;
            m_tweenPosition.from = pos;
            pos = m_tweenPosition.to;
            pos.y = cacheTransform.localPosition.y;
            m_tweenPosition.to = pos;
            m_tweenPosition.ResetToBeginning();
            m_tweenPosition.PlayForward();
        }
    }

    public void Hide()
    {
        Status = CommonStatus.Cache;

        cacheGameObject.SetActive(false);
    }
}
