/*
 * Lays out a row of digit, comma and icon sprites from right to left, then shifts the whole row so
 * it is centred, right-aligned or left-aligned around its starting position. SetNumber and
 * ShowIcon take each item's width from its atlas sprite times WidthRate, place items at decreasing
 * x and record the total width. SetNumber only marks which items are active, and the next Update
 * applies those flags to the game objects. When IsPlayAnimation is set, that Update also starts a
 * scoring pass that stops each animated digit in turn and keeps re-spacing the row while it runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteTable : MonoBehaviour {
    
    public enum Align {
        Left,
        Right,
        Center,
    };

    /// <summary>
    /// Ordered from the right: index 0 is the rightmost slot, which holds the ones digit when it is
    /// a Number item.
    /// </summary>
    public List<SpriteTableItem> spriteItemArray = new List<SpriteTableItem> ();
    private List<SpriteTableItem> spriteIconItemArray = new List<SpriteTableItem> ();

    public string strSpriteNumNamePrefix = "score_num_";
    public string strSpriteNumNamePostfix = string.Empty;
    
    public Align align = Align.Center;

    public float WidthRate = 1.0f;
    public float xScale = 1.0f;

    private int m_num = 0;
    private float m_totalWidth = 0.0f;

    public int Num { get { return m_num; } }
    public float TotalWidth { get { return m_totalWidth; } }

    private bool m_isUpdate = false;
    private bool m_isNumberSet = false;

    private bool m_isScoring = false;
    public bool IsScoring { get { return m_isScoring; } }

    public bool IsPlayAnimation = false;

    private float m_scoringTime = 0.4f;
	private float m_scoringTimer = 0;
    private int m_scoringIndex = 0;

    private bool m_isInited = false;
    /// <summary>
    /// Position captured at init; every alignment shift is added to this value, so repeated layouts
    /// do not drift.
    /// </summary>
    private Vector3 defaultLocalPosition = Vector3.zero;

    public void Awake()
    {
        if(!m_isInited)
        {
            _init();
        }
    }

    /// <summary>
    /// Runs from Awake, or lazily from ShowIcon or SetNumber when they are called first; Init on
    /// each item also hides it, so the row starts empty.
    /// </summary>
    private void _init()
    {
        for(int i = 0; i < spriteItemArray.Count; ++i)
        {
            spriteItemArray[i].Init();
            if(spriteItemArray[i].Type == SpriteTableItem.ItemType.Icon)
            {
                spriteIconItemArray.Add(spriteItemArray[i]);
            }
        }
        defaultLocalPosition = transform.localPosition;

        m_isInited = true;
    }
        
    /// <summary>
    /// Shows the first n icons and hides the rest, using the same right-to-left placement as
    /// SetNumber, but it toggles game objects at once instead of waiting for Update.
    /// </summary>
    public void ShowIcon(int n)
    {
        if(!m_isInited)
        {
            _init();
        }

        if(n < 0 || n > spriteIconItemArray.Count)
            { return; }

        for(int i = 0; i < spriteIconItemArray.Count; ++i)
        {
            spriteIconItemArray[i].IsActive = false;
            spriteIconItemArray[i].gameObject.SetActive(false);
        }

        m_totalWidth = 0.0f;

        float temp = 0.0f;
        SpriteTableItem lastItem = null;

        float singleNumWidth = 0;
        // Walks down from n - 1, so the highest-index icon sits rightmost, nearest x = 0.
        for(int i = n - 1; i >= 0; --i)
        {
            spriteIconItemArray[i].Width = (float)spriteIconItemArray[i].SpriteImage.GetAtlasSprite().width * WidthRate;
            spriteIconItemArray[i].IsActive = true;
            spriteIconItemArray[i].gameObject.SetActive(true);

            temp = spriteIconItemArray[i].FixedMargin ? (temp + spriteIconItemArray[i].RightMargin) : (temp + spriteIconItemArray[i].Width / 2.0f);

            spriteIconItemArray[i].transform.localPosition = new Vector3(0 - temp, spriteIconItemArray[i].transform.localPosition.y, spriteIconItemArray[i].transform.localPosition.z);

            temp = spriteIconItemArray[i].FixedMargin ? (temp + spriteIconItemArray[i].LeftMargin) : (temp + spriteIconItemArray[i].Width / 2.0f);

            lastItem = spriteIconItemArray[i];

            if(singleNumWidth == 0)
            {
                singleNumWidth = spriteIconItemArray[i].Width;
            }
        }

        if(lastItem != null && lastItem.FixedMargin)
        {
            m_totalWidth = temp - lastItem.LeftMargin + lastItem.Width / 2.0f;
        }
        else
        {
            m_totalWidth = temp;
        }

        float singleWidth = 0.0f;

        switch(align)
        {
            case Align.Center:
            {
                transform.localPosition = new Vector3((m_totalWidth / 2.0f) * xScale + defaultLocalPosition.x, transform.localPosition.y, transform.localPosition.z);
            }
            break;
            case Align.Right:
            {
                singleWidth = singleNumWidth / 2.0f;
                transform.localPosition = new Vector3(singleWidth * xScale + defaultLocalPosition.x, transform.localPosition.y, transform.localPosition.z);
            }
            break;
            case Align.Left:
            {
                singleWidth = lastItem != null ? lastItem.Width / 2.0f : 0.0f;
                transform.localPosition = new Vector3((m_totalWidth - singleWidth) * xScale + defaultLocalPosition.x, transform.localPosition.y, transform.localPosition.z);
            }
            break;
        }
    }

    /// <summary>
    /// Splits n into decimal digits, giving them to Number items from index 0 upwards, and lays out
    /// every item it reaches; visibility reaches the game objects only on the next Update while the
    /// component is enabled.
    /// </summary>
    public void SetNumber(int n)
    { 
        if(!m_isInited)
        {
            _init();
        }

        m_num = n;

        // A negative value is stored in Num but leaves the previous layout and visibility as they
        // were.
        if(m_num < 0)
            { return; }

        m_isNumberSet = true;
        
        for(int i = 0; i < spriteItemArray.Count; ++i)
        {
            spriteItemArray[i].IsActive = false;
        }

        m_totalWidth = 0.0f;
        
        float temp = 0.0f;
        SpriteTableItem lastItem = null;

        float singleNumWidth = 0;
        // Set once the remaining quotient reaches zero; later Number and Comma items then stay
        // inactive while Icon items are still placed, e.g. 305 on five slots with a comma at index
        // 3 fills indices 0 to 2 and drops the comma.
        bool firstZero = false;
        for(int i = 0; i < spriteItemArray.Count; ++i)
        {
            if(firstZero && spriteItemArray[i].Type != SpriteTableItem.ItemType.Icon)
            {
                continue;
            }

            if(spriteItemArray[i].Type == SpriteTableItem.ItemType.Number)
            {
                // The digit is taken before the quotient check, so n = 0 still shows a single 0 in
                // the first Number slot.
                spriteItemArray[i].SingleDigit = n % 10;
                n = Mathf.FloorToInt(n / 10);

                if(n <= 0)
                {
                    firstZero = true;
                }

                spriteItemArray[i].SpriteImage.spriteName = strSpriteNumNamePrefix + spriteItemArray[i].SingleDigit + strSpriteNumNamePostfix ;
                spriteItemArray[i].SpriteImage.MakePixelPerfect();
            }

            spriteItemArray[i].Width = (float)spriteItemArray[i].SpriteImage.GetAtlasSprite().width * WidthRate;
            spriteItemArray[i].IsActive = true;

            // Each centre is placed by advancing temp by half the item's width before and after
            // it, or by RightMargin before and LeftMargin after when FixedMargin is on; three
            // 20-wide digits get centres at -10, -30 and -50, and temp ends at 60.
            temp = spriteItemArray[i].FixedMargin ? (temp + spriteItemArray[i].RightMargin) : (temp + spriteItemArray[i].Width / 2.0f);

            spriteItemArray[i].transform.localPosition = new Vector3(0 - temp, spriteItemArray[i].transform.localPosition.y, spriteItemArray[i].transform.localPosition.z);

            temp = spriteItemArray[i].FixedMargin ? (temp + spriteItemArray[i].LeftMargin) : (temp + spriteItemArray[i].Width / 2.0f);

            lastItem = spriteItemArray[i];

            if(singleNumWidth == 0)
            {
                singleNumWidth = spriteItemArray[i].Width;
            }
        }

        // A fixed-margin last item adds half its width to the total instead of its LeftMargin.
        if(lastItem != null && lastItem.FixedMargin)
        {
            m_totalWidth = temp - lastItem.LeftMargin + lastItem.Width / 2.0f;
        }
        else
        {
            m_totalWidth = temp;
        }

        float singleWidth = 0.0f;

        // Offsets are scaled by xScale and added to the recorded start x; Center moves the 60-wide
        // row right by 30 so it spans -30 to 30, while Right and Left put the rightmost or the
        // leftmost item's centre at the start x for items without fixed margins.
        switch(align)
        {
            case Align.Center:
            {
                transform.localPosition = new Vector3((m_totalWidth / 2.0f) * xScale + defaultLocalPosition.x, transform.localPosition.y, transform.localPosition.z);
            }
            break;
            case Align.Right:
            {
                singleWidth = singleNumWidth / 2.0f;
                transform.localPosition = new Vector3(singleWidth * xScale + defaultLocalPosition.x, transform.localPosition.y, transform.localPosition.z);
            }
            break;
            case Align.Left:
            {
                singleWidth = lastItem.Width / 2.0f;
                transform.localPosition = new Vector3((m_totalWidth - singleWidth) * xScale + defaultLocalPosition.x, transform.localPosition.y, transform.localPosition.z);
            }
            break;
        }
    }

    public void OnEnable()
    {
        m_isUpdate = true;
    }

    public void OnDisable()
    {
        m_isUpdate = false;
    }

    /// <summary>
    /// Visibility and animation targets are applied first, which may start scoring; the scoring
    /// step then advances before the row is re-spaced.
    /// </summary>
    public void Update()
    {
        if(m_isInited)
        {
            _UpdateNumberListActive();
            _UpdateScoring();
            _UpdateNumPosition();
        }
    }

    /// <summary>
    /// Runs once per SetNumber, because m_isNumberSet is cleared after syncing.
    /// </summary>
    private void _UpdateNumberListActive()
    {
        if(!m_isUpdate || !m_isNumberSet)
        {
            return;
        }

        for(int i = 0; i < spriteItemArray.Count; ++i)
        {
            if(spriteItemArray[i].IsActive)
            {
                spriteItemArray[i].gameObject.SetActive(true);
            }
            else 
            {
                spriteItemArray[i].gameObject.SetActive(false); 
            }

            if(IsPlayAnimation && spriteItemArray[i].IsAnimation)
            {
                spriteItemArray[i].SpriteAnim.currentIndex = spriteItemArray[i].SingleDigit;
            }
        }
        
        m_isNumberSet = false;

        if(IsPlayAnimation)
        {
            m_isScoring = true;

            m_scoringIndex = 0;
        }
    }
    
    /// <summary>
    /// Visits items one at a time: an inactive or non-animated item is skipped in a single frame,
    /// and an animated one is stopped only after more than m_scoringTime has accumulated and its
    /// currentIndex equals its digit; scoring ends after the last item.
    /// </summary>
    private void _UpdateScoring()
    {
        if(!m_isScoring || !IsPlayAnimation)
        {
            return;
        }

        if(m_scoringIndex < spriteItemArray.Count)
        {
            if(spriteItemArray[m_scoringIndex].IsActive && spriteItemArray[m_scoringIndex].IsAnimation)
            {
                m_scoringTimer += Time.deltaTime;

                if(m_scoringTimer > m_scoringTime && spriteItemArray[m_scoringIndex].SpriteAnim.currentIndex == spriteItemArray[m_scoringIndex].SingleDigit)
                {
                    spriteItemArray[m_scoringIndex].SpriteAnim.Stop();

                    ++m_scoringIndex;

                    m_scoringTimer = 0;
                }
            }
            else
            {
                ++m_scoringIndex;
            }
        }
        else
        {
            m_isScoring = false;
        }
    }

    /// <summary>
    /// While scoring, re-reads each active item's current atlas width every frame and repositions
    /// the items by the SetNumber rule; the row's alignment shift is not recomputed here.
    /// </summary>
    private void _UpdateNumPosition()
    {
        if(!m_isScoring)
        {
            return;
        }

        float temp = 0.0f;

        for(int i = 0; i < spriteItemArray.Count; ++i)
        {
            if(spriteItemArray[i].IsActive)
            {
                spriteItemArray[i].Width = (float)spriteItemArray[i].SpriteImage.GetAtlasSprite().width * WidthRate;

                temp = spriteItemArray[i].FixedMargin ? (temp + spriteItemArray[i].RightMargin) : (temp + spriteItemArray[i].Width / 2.0f);

                spriteItemArray[i].transform.localPosition = new Vector3(0 - temp, spriteItemArray[i].transform.localPosition.y, spriteItemArray[i].transform.localPosition.z);

                temp = spriteItemArray[i].FixedMargin ? (temp + spriteItemArray[i].LeftMargin) : (temp + spriteItemArray[i].Width / 2.0f); 
            }
        }
    }
}
