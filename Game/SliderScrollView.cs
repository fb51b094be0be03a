/*
 * Pages through MAX pages with two TweenPosition panels that take turns. On each arrow click one
 * panel slides in to x 0 and the other slides out, then the roles swap. m_selectTweenPosition
 * names the panel the next click brings in, and OnChange hands it to the caller with the new
 * index. Dot sprites mark the current page.
 */
using UnityEngine;

public class SliderScrollView : RHMonoBehaviour
{
	[Header("Config")]
	public int MAX = 5;
	public System.Action<int, GameObject> OnChange;
	public System.Action<int> OnFInishedChange;
	public Transform m_rightTrans;
	public TweenPosition[] m_tweenPositions;

	[Header("Arrows")]
	public dhUIButton m_leftArrowButton;
	public dhUIButton m_rightArrowButton;

	[Header("Dot")]
	public UISprite[] m_dotSprits;

	private TweenPosition m_selectTweenPosition;
	private const string DOT_ON_FILE_NAME = "guide_index_blue_on";
	private const string DOT_OFF_FILE_NAME = "guide_index_blue_off";
	private int m_index;

	void Start()
	{
		Reset();
	}

	/// <summary>
	/// With MAX 5 the valid indices are 0 to 4. The click handlers do not clamp, so these enabled
	/// states are what keep the index in range.
	/// </summary>
	void updateArrow()
	{
		if (m_leftArrowButton)
		{
			m_leftArrowButton.Enabled = m_index > 0;
		}
		if (m_rightArrowButton)
		{
			m_rightArrowButton.Enabled = MAX - 1 > m_index;
		}
	}

	/// <summary>
	/// With any panels set, it needs at least two. Panel 0 goes to x 0 and panel 1 waits at the
	/// right x plus 300 (700 for a right x of 400).
	/// </summary>
	public void Reset()
	{
		setIndex(0);
		if (m_tweenPositions != null && m_tweenPositions.Length > 0)
		{
			m_selectTweenPosition = m_tweenPositions[1];
			Vector3 pos = m_tweenPositions[0].cachedTransform.localPosition;
			pos.x = 0f;
			m_tweenPositions[0].cachedTransform.localPosition = pos;

			pos.x = m_rightTrans.localPosition.x + 300;
			m_tweenPositions[1].cachedTransform.localPosition = pos;
		}
		updateArrow();
	}

	/// <summary>
	/// Reports the current index once a tween ends.
	/// </summary>
	public void FinishedTween()
	{
		Debug.Log("FinishedTween");
		if (OnFInishedChange != null)
			OnFInishedChange(m_index);
    }

	/// <summary>
	/// Only the dot matching page is on; a page outside the dot array turns all dots off.
	/// </summary>
	void setIndex(int page)
	{
		m_index = page;
		for (int i = 0; i < m_dotSprits.Length; ++i)
        {
			if (page == i)
			{
				m_dotSprits[i].spriteName = DOT_ON_FILE_NAME;
			}
			else
			{
				m_dotSprits[i].spriteName = DOT_OFF_FILE_NAME;
			}
        }
    }

	/// <summary>
	/// Mirrors onClickRight: the waiting panel enters from minus the right x minus 300, and the
	/// shown panel leaves to the right.
	/// </summary>
	public void onClickLeft()
	{
		setIndex(m_index - 1);

		if (OnChange != null)
			OnChange(m_index, m_selectTweenPosition ? m_selectTweenPosition.gameObject : null);

		if (m_selectTweenPosition && m_rightTrans)
		{
			Vector3 pos;
			pos = m_selectTweenPosition.cachedTransform.localPosition;
			pos.x = -m_rightTrans.localPosition.x - 300;
			m_selectTweenPosition.from = pos;

			pos.x = 0;
			m_selectTweenPosition.to = pos;
			m_selectTweenPosition.ResetToBeginning();
			m_selectTweenPosition.PlayForward();
		}

		// The first panel that is not the incoming one is the one on screen; it slides out from
		// where it is and becomes the waiting panel.
		TweenPosition nextTweenPosition = null;
		for (int i = 0; i < m_tweenPositions.Length; ++i)
		{
			if (m_selectTweenPosition != m_tweenPositions[i])
			{
				nextTweenPosition = m_tweenPositions[i];
				break;
			}
		}


		if (nextTweenPosition && m_rightTrans)
		{
			nextTweenPosition.from = nextTweenPosition.cachedTransform.localPosition;

			Vector3 pos = nextTweenPosition.cachedTransform.localPosition;
			pos.x = m_rightTrans.localPosition.x + 300;
			nextTweenPosition.to = pos;
			nextTweenPosition.ResetToBeginning();
			nextTweenPosition.PlayForward();

			m_selectTweenPosition = nextTweenPosition;
		}

		updateArrow();
    }

	public void onClickRight()
	{
		// The index changes before OnChange, so the callback sees the new page.
		setIndex(m_index + 1);

		if (OnChange != null)
			OnChange(m_index, m_selectTweenPosition ? m_selectTweenPosition.gameObject : null);

		if (m_selectTweenPosition && m_rightTrans)
		{
			Vector3 pos;
			pos = m_selectTweenPosition.cachedTransform.localPosition;
			// The waiting panel starts at the right x plus 300 and tweens to x 0.
			pos.x = m_rightTrans.localPosition.x + 300;
			m_selectTweenPosition.from = pos;

			pos.x = 0;
			m_selectTweenPosition.to = pos;
			m_selectTweenPosition.ResetToBeginning();
			m_selectTweenPosition.PlayForward();
		}

		TweenPosition nextTweenPosition = null;
		for (int i = 0; i < m_tweenPositions.Length; ++i)
		{
			if (m_selectTweenPosition != m_tweenPositions[i])
			{
				nextTweenPosition = m_tweenPositions[i];
				break;
			}
		}


		if (nextTweenPosition && m_rightTrans)
		{
			nextTweenPosition.from = nextTweenPosition.cachedTransform.localPosition;

			Vector3 pos = nextTweenPosition.cachedTransform.localPosition;
			pos.x = -m_rightTrans.localPosition.x - 300;
			nextTweenPosition.to = pos;
			nextTweenPosition.ResetToBeginning();
			nextTweenPosition.PlayForward();

			m_selectTweenPosition = nextTweenPosition;
		}

		updateArrow();
    }
}
