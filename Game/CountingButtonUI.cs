/*
 * Number picker shown on a UILabel: a press steps the count once, holding for half a second starts
 * repeated steps, and releasing the mouse button anywhere stops the repeat and its loop sound.
 * Steps wrap around between Min and Max, and OnChange reports every step.
 */
using UnityEngine;

public class CountingButtonUI : MonoBehaviour
{
	[HideInInspector]
	public int Min = 1;
	[HideInInspector]
	public int Max = 999;
	[HideInInspector]
	public int Increment = 1;

	public UILabel m_label;
	public System.Action<int> OnChange;
	public System.Action OnPlayLoopSound;
	public System.Action OnStopLoopSound;

	int m_count;

	public int Count { get{ return m_count; }}

	public void Set(int v)
	{
		m_count = v;
		update();
	}

	void Start()
	{
		// Resets the count to Min, so a Set made before the first frame is replaced.
		Set(Min);
	}

	float timer;
	bool isUp;
	bool isDown;
	void Update()
	{
		if(isUp || isDown)
		{
			timer += Time.deltaTime;
			// Steps at most once per frame, after more than 0.03 s has built up.
			if(timer > 0.03f)
			{
				timer = 0;

				if(isUp) plus();
				if(isDown) minus();
			}
		}

		if(Input.GetMouseButtonUp(0))
		{
			onRelease();
		}
	}

	void minus()
	{
		// A step from Min wraps to Max, and any other step stops at Min: with Min 1 and
		// Increment 1, a count of 2 becomes Min.
		if(Min >= m_count )
		{
			m_count = Max;
		}
		else
		{
			m_count = Mathf.Max(Min, m_count - Increment);
		}
		update();
	
		if(OnChange != null)
			OnChange(m_count);	
	}

	void plus()
	{
		if(Max <= m_count )
		{
			m_count = Min;
		}
		else
		{
			m_count = Mathf.Min(Max, m_count + Increment);
		}
		update();

		if(OnChange != null)
			OnChange(m_count);
	
	}

	void update()
	{
		if(m_label)
		{
			m_label.text = string.Format("{0}", m_count);
		}
	}

	public void onRelease()
	{
		isDown = false;
		isUp = false;
		timer = 0;

		// Cancelling the pending Invoke keeps a short tap from turning into a repeat after
		// release.
		CancelInvoke("onDown");
		CancelInvoke("onUp");

		if(OnStopLoopSound != null)
			OnStopLoopSound();
	}

	void onUp()
	{
		isUp = true;

		if(OnPlayLoopSound != null)
			OnPlayLoopSound();
	} void onDown()
	{
		isDown = true;
		
		if(OnPlayLoopSound != null)
			OnPlayLoopSound();
	}
	
	public void onPressMinus()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "click_plus", false);
		
		Invoke("onDown", 0.5f);
		minus();
	}
	public void onReleaseMinus()
	{
		onRelease();
	}
	
	public void onPressPlus()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "click_plus", false);
		
		Invoke("onUp", 0.5f);
		plus();
	}
	public void onReleasePlus()
	{
		onRelease();
	}
}
