/*
 * Reveals a label's text one character per delay interval in Update, using the state that Show
 * sets. With isStarting set, play runs after Delay, takes the label's current text, clears the
 * label and passes that text to Show.
 */
using UnityEngine;

public class Typewriter : MonoBehaviour
{
	float delayTime = 0.05f;
	string wholeText = string.Empty;
	string typewriterText = string.Empty;
	float waitTimer;
	int currentIndex;
	bool isPlay;
	private System.Action m_finishedCallback;

	public UILabel m_label;
	public bool isStarting = false;
	public float Delay;

	void Start()
	{
		if (isStarting)
		{
			this.Invoke("play", Delay);
		}
	}

	void play()
	{
		if (isStarting && m_label)
		{
			Show(m_label.text, null);
			m_label.text = string.Empty;
		}
	}

	/// <summary>
	/// 显示
	/// </summary>
	public void Show(string s, System.Action finishedCallback, float delayTime = 0.05f)
	{
		m_finishedCallback = finishedCallback;

		wholeText = s;
		this.delayTime = delayTime;
		isPlay = true;
	}

	/// <summary>
	/// 暂停
	/// </summary>
	public void Stop()
	{
		isPlay = false;
	}

	/// <summary>
	/// 跳过
	/// </summary>
	public void Skip()
	{
		typewriterText = wholeText;
		currentIndex = wholeText.Length;
		if (m_label)
		{
			m_label.text = wholeText;
		}
	}

	/// <summary>
	/// 重置
	/// </summary>
	public void Reset()
	{
		waitTimer = 0;
		currentIndex = 0;
		if (m_label)
		{
			m_label.text = string.Empty;
		}
		typewriterText = string.Empty;
	}

	void Update()
	{
		if (!isPlay)
		{
			return;
		}
		waitTimer += Time.deltaTime;
		// Adds at most one character per frame. For example, at 0.05 s delay and 60 fps, waitTimer
		// passes 0.05 on the fourth frame.
		if (waitTimer > delayTime && currentIndex < wholeText.Length)
		{
			typewriterText += wholeText[currentIndex];
			if (m_label)
			{
				m_label.text = typewriterText;
			}
			waitTimer = 0;
			currentIndex++;
		}

		// Also true when wholeText is empty, so Show("") finishes on its first Update.
		if (currentIndex >= wholeText.Length)
		{
			isPlay = false;
			if (m_finishedCallback != null)
			{
				m_finishedCallback();
			}
		}
	}
}
