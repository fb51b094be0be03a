/*
 * Drives a countdown shown on a UILabel, fed by one of three sources picked by the startTimer
 * overload: a fixed end DateTime, a caller delegate given the frame delta, or a stored time
 * reduced by the frame delta. While playing, Update advances the value each frame and writes it
 * into the label according to TextType. It then reports the value to ChangeTimerCallback and calls
 * Finish once the value drops below zero. The flags m_isPlay, isPause and m_isFinish gate pause,
 * resume and stop, and Reset is needed before a finished timer can run again.
 */
using UnityEngine;
using System;

public class TimerUI : MonoBehaviour {
    Transform m_cacheTransform;
    public Transform cacheTransform
    {
        get
        {
            if (!m_cacheTransform) { m_cacheTransform = transform; }
            return m_cacheTransform;
        }
        protected set { m_cacheTransform = value; }
    }

    GameObject m_cacheGameObject;
    public GameObject cacheGameObject
    {
        get
        {
            if (!m_cacheGameObject) { m_cacheGameObject = gameObject; }
            return m_cacheGameObject;
        }
        protected set { m_cacheGameObject = value; }
    }


    public enum Type 
    {
        EndDateTime,
        None,
    }
    /// <summary>
    /// Only the DateTime overload of startTimer sets this, and the other overloads and Reset leave
    /// it unchanged, so after an end-date run Update keeps using the end date.
    /// </summary>
    Type type = Type.None;

    public enum Mode 
    {
        Real,
        Game,
    }

    public enum TextType {
        HHMMSS,
        HHMM,
        MMSS,
        SS,
    }

    public System.Action<float> ChangeTimerCallback;
    Mode m_mode = Mode.Game; 

    public delegate long TimeDelegate(float dt);
    /// <summary>
    /// When set, the delegate's return value replaces m_time each frame instead of being subtracted
    /// from it; the float overload of startTimer does not clear it.
    /// </summary>
    TimeDelegate m_timeFunc;

    public delegate void FinishedCallback();
    FinishedCallback m_finishedCallback; 

     
    public UILabel m_timerLabel;

    DateTime m_endDateTime;

    /// <summary>
    /// Divisor used only for display in setTimeLabelContent; m_time, the finish test and
    /// ChangeTimerCallback all use the undivided value.
    /// </summary>
    float m_timeRate;
    float m_time;
    bool m_isFinish;

    bool m_isPlay;
    public bool isPlay
    {
        get { return m_isPlay; }
    }

    bool isPause;

    TextType m_textType;

    string m_format;

    public void SetMode(Mode mode) {
        m_mode = mode;
    }


    public void setTextType(TextType type) {
        m_textType = type;
    }

    public void SetStringFormat(string s) {
        m_format = s; 
    }

    public void SetValue(string s) {
        if (m_timerLabel){
            m_timerLabel.text = s;
        }
    }

    /// <summary>
    /// With the default rate of 1000, the delegate's value is divided by 1000 before formatting,
    /// e.g. a return of 90500 shows as 00:01:30 under HHMMSS.
    /// </summary>
    public void startTimer(TimeDelegate timeFunc, float timeRate = 1000.0f) {
        m_isPlay = true;
        m_timeFunc = timeFunc;
        m_timeRate = timeRate;
    }

    public void startTimer(float time, float timeRate = 1.0f) {
        m_isPlay = true;
        m_time = time;
        m_timeRate = timeRate;
    }

    public void startTimer(DateTime endDt, float timeRate = 1.0f) {
        m_endDateTime = endDt;
        m_isPlay = true;
        m_timeRate = timeRate;
        type = Type.EndDateTime;
    }

    public void stopTimer() {
        m_isPlay = false;
        isPause = false;
        m_isFinish = true;
    }

    public void pauseTimer() {
        m_isPlay = false;
        isPause = true;
    }

    /// <summary>
    /// Resumes only a paused, unfinished timer; after stopTimer or Finish, m_isFinish stays set and
    /// this does nothing until Reset.
    /// </summary>
    public void resumeTimer() {
        if (isPause && !m_isFinish) {
            m_isPlay = true;
        }
        isPause = false;
    }

    /// <summary>
    /// Clears only the flags and keeps m_time, type, the delegate and the callbacks, so a
    /// startTimer call is still needed to run again.
    /// </summary>
    public void Reset() {
        m_isPlay = false;
        m_isFinish = false;
        isPause = false;
    }

    void Update() {
        if (!m_isPlay || m_isFinish) {
            return;
        }
        
        if (type == Type.EndDateTime) {
            // Whole seconds left until the end date, truncated toward zero by the int cast; 0.9 s
            // past the date still gives 0, so the timer finishes only once at least a full second
            // has passed.
            m_time = (int)(m_endDateTime - DateTime.Now).TotalSeconds;
        } else {
            if (m_timeFunc != null) {
                if (m_mode == Mode.Game) {
                    m_time = m_timeFunc(Time.deltaTime);
                } else if (m_mode == Mode.Real) {
                    m_time = m_timeFunc(RealTime.deltaTime);
                }
            } else {
                if (m_mode == Mode.Game) {
                    m_time -= Time.deltaTime;
                } else if (m_mode == Mode.Real) {
                    m_time -= RealTime.deltaTime;
                }
            }
        }

        // The label is written before the finish test, so the first negative value is also what
        // gets displayed, except under SS, which skips negatives.
        setTimeLabelContent(m_time);

        if (ChangeTimerCallback != null) {
            ChangeTimerCallback(m_time);
        }

        // The test is strictly below zero, so a value of exactly 0 is shown without finishing.
        if (0 > m_time && !m_isFinish) {
            Finish();
        }
    }

    public void setFinishedCallback(FinishedCallback callback) {
        m_finishedCallback = callback;
    }

    /// <summary>
    /// The guard makes the finished callback run once per run; stopTimer then clears isPause and
    /// leaves m_isFinish set.
    /// </summary>
    void Finish() {
        if (!m_isFinish) {
            m_isFinish = true;
            stopTimer();
            if (m_finishedCallback != null) {
                m_finishedCallback();
            }
        }
    }

    public void setTimeLabelContent(float time) 
    {
        time = time / m_timeRate;            
        if (null == m_timerLabel) {
            return;
        }

        switch (m_textType)
        {
            case TextType.HHMMSS:	
                // Hours, minutes within the hour and seconds within the minute are each floored,
                // e.g. 3725 gives 01:02:05; a custom m_format receives the same three arguments.
                m_timerLabel.text = string.Format((null == m_format || 0 >=  m_format.Length) ? "{0:D2}:{1:D2}:{2:D2}" : m_format, (int)Mathf.Floor(time / (60 * 60)), (int)Mathf.Floor((time % (60 * 60)) / 60), (int)Mathf.Floor((time % (60 * 60)) % 60));
                break;
            case TextType.HHMM:
                // The default format puts spaces around the colon, unlike the other types.
                m_timerLabel.text = string.Format((null == m_format || 0 >= m_format.Length) ? "{0:D2} : {1:D2}" : m_format, (int)Mathf.Floor(time / (60 * 60)), (int)Mathf.Floor((time % (60 * 60)) / 60));
                break;
            case TextType.MMSS:
                // Hours are dropped, so minutes wrap every hour: 3725 shows as 02:05.
                m_timerLabel.text = string.Format((null == m_format || 0 >= m_format.Length) ? "{0:D2}:{1:D2}" : m_format, (int)Mathf.Floor((time % (60 * 60)) / 60), (int)Mathf.Floor((time % (60 * 60)) % 60));
                break;
            case TextType.SS:
                // Negative values are not written, which leaves the previous text in place; the
                // shown seconds wrap each minute, so 75 shows as 15.
                if (0 <= time) {
                    m_timerLabel.text = string.Format((null == m_format || 0 >= m_format.Length) ? "{0}" : m_format, (int)Mathf.Floor((time % (60 * 60)) % 60));
                }
                break;
        }
    }
}
