/*
 * Flips a UISprite through a list of sprite names at a fixed interval. Start, Update, Play and
 * Stop share the frame index, the loop count and a countdown timer. Only Auto mode starts on its
 * own; Once and Loop wait for Play.
 */
using UnityEngine;

public class AutoNguiSpriteAnim : MonoBehaviour
{
    public enum PlayMode
    {
        Once = 0,       // 한번 재생
        Auto,           // 바로 재생
        Loop,           // 반복 재생
    }

    // 기본 스프라이트
    public string defaultSpriteName = string.Empty;

    // animationMode
    public bool isHide;
    public PlayMode m_playMode = PlayMode.Auto;
    public int LoopCount = -1;

    public bool IsPlaying 
    { 
        get { return this.m_isPlaying; } 
    }

    // sprite file prefix
    public string prefix;
    // sprite name list
    public string[] spriteList;
    // play speed
    public float speed;

    public int currentIndex;

    UISprite targetSprite;

    // 루프쨰는 횟수
    int m_loopCount = 0;

    // 플레이 여부
    bool m_isPlaying = false;

    // Current time
    float m_currentTime = 0.0f;

    // Use this for initialization
    public void Start()
    {
        if (m_playMode == PlayMode.Auto)
        {
            m_isPlaying = true;
        }

        targetSprite = GetComponent<UISprite>();

        currentIndex = 0;
        // speed is in milliseconds per frame, e.g. 100 gives 0.1 seconds between sprite changes.
        m_currentTime = speed / 1000.0f;
        if (defaultSpriteName == string.Empty && spriteList.Length > 0)
        {
            targetSprite.spriteName = prefix + spriteList[currentIndex];
        }
        else
        {
            targetSprite.spriteName = defaultSpriteName;
        }
        targetSprite.MakePixelPerfect();
    }

    // Update is called once per frame
    public void Update()
    {
        if (m_isPlaying == false)
        {
            return;
        }

        // The frame changes only after the timer drops below zero. The timer is then reset to a
        // full interval, so leftover time is dropped.
        m_currentTime -= Time.deltaTime;
        if (m_currentTime >= 0.0f)
        {
            return;
        }

        // change sprite
        {
            if (spriteList.Length > 0)
            {
                ++currentIndex;
                // On each wrap to index 0, Once stops. Loop stops only when LoopCount is positive
                // and the wrap count exceeds it, e.g. LoopCount 2 stops at the end of the third
                // pass. Auto, or Loop with a LoopCount of -1, keeps cycling.
                if (currentIndex >= spriteList.Length)
                {
                    currentIndex = 0;
                    m_loopCount++;

                    // Stop
                    if (m_playMode == PlayMode.Once || 
                        ((LoopCount > 0) && (m_playMode == PlayMode.Loop) && (m_loopCount > LoopCount)))
                    {
                        Stop();
                        return;
                    }
                }

                targetSprite.spriteName = prefix + spriteList[currentIndex];
                targetSprite.MakePixelPerfect();
            }

            m_currentTime = speed / 1000.0f;
        }
    }

    /// <summary>
    /// Resets to index 0 without changing the sprite, so the first change after one interval shows
    /// spriteList[1]. With isHide it also activates the object.
    /// </summary>
    public void Play()
    {
        currentIndex = 0;
        m_loopCount = 0;
        m_currentTime = speed / 1000.0f;
        m_isPlaying = true;

        if (isHide)
        {
            this.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Restores defaultSpriteName when one is set and deactivates the object when isHide is set.
    /// </summary>
    public void Stop()
    {
        currentIndex = 0;
        m_loopCount = 0;
        m_isPlaying = false;

        if (defaultSpriteName != string.Empty)
        {
            targetSprite.spriteName = defaultSpriteName;
            targetSprite.MakePixelPerfect();
        }

        if (isHide)
        {
            this.gameObject.SetActive(false);
        }
    }
}
