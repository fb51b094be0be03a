/*
 * Moves its transform's local position at constant velocity toward a target over duration seconds
 * in Update, then snaps to the target and calls finishCallback. Play goes from `from` to `to`,
 * Reverse goes back, and PlayToggle alternates. Stop and Resume pause and continue without
 * resetting the elapsed time.
 */
using UnityEngine;

public class dhTweenPosition : MonoBehaviour {
	private Transform m_cacheTransform;
	public Transform cacheTransform{
		get{ if(!m_cacheTransform) m_cacheTransform = transform; return m_cacheTransform; }
		protected set{ m_cacheTransform = value; }
	}

	private GameObject m_cacheGameObject;
	public GameObject cacheGameObject{
		get{ if(!m_cacheGameObject) m_cacheGameObject = gameObject; return m_cacheGameObject; }
		protected set{ m_cacheGameObject = value; }
	}

	public Vector3 from;
	public Vector3 to;
	public float duration;
	public System.Action finishCallback;

	Transform mTrans;
	UIRect mRect	;

	bool isPlay;
	Vector3 mMove;
	float mElapsedTime;
	Vector3 targetPt;
	
	void Awake() {
		mRect = GetComponent<UIRect>();
	}

	void Update() {
		if (!isPlay) 
			return;

		transform.localPosition += mMove * Time.deltaTime;
		
		mElapsedTime += Time.deltaTime;
		// Any overshoot from the last frame is removed by snapping to targetPt.
		if (duration < mElapsedTime) {
			isPlay = false;
			transform.localPosition = targetPt;
			if(null != finishCallback)
			{
				finishCallback();
			}
		}
	}
	
	void _play (Vector3 from, Vector3 to, float duration) {
		mMove = (to - from) / duration;
		isPlay = true;
		targetPt = to;
		mElapsedTime = 0.0f;
	}
	
	bool isReverse = false;
	public void Play() {
		isReverse = false;
		// Velocity is distance over duration; for example, -547 to 0 in 0.25 s gives 2188 units
		// per second. The transform is not moved to `from` first, so callers place it themselves.
		mMove = (to - from) / duration;
		targetPt = to;
		isPlay = true;
		mElapsedTime = 0.0f;
	}

	public void Play(Vector3 from, Vector3 to, float duration) {
		this.from = from;
		this.to = to;
		this.duration = duration;

		Play ();
	}
	
	/// <summary>
	/// The first call runs to→from, the next from→to, and so on. Play resets the flag, so the
	/// toggle after a Play runs back.
	/// </summary>
	public void PlayToggle() {
		if (isReverse) {
			_play (from, to, duration);
		} else {
			_play(to, from, duration);
		}

		isReverse = !isReverse;
	}
	
	public void Reverse() {
		_play (to, from, duration);
	}
	
	public void Stop() {
		isPlay = false;
	}
	
	public void Resume() {
		isPlay = true;
	}
}
