/*
 * Loads popup prefabs by type name and gives each one a band of draw depths based on how many
 * popups are already open. A static list holds the open popups in opening order, and its last
 * entry counts as the top. A static queue holds popups that must wait until that list is empty.
 * Opening runs a scale-and-fade in Update unless a TweenPosition is set. The chosen OK or cancel
 * action runs in _hideUI, and OnDestroy then shows the next queued popup and fires
 * FinishQueuePopup once nothing is open or waiting.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Spine.Unity;
using System.Collections;

public class PopupUI : MonoBehaviour
{
    protected PopupType mPopupType = PopupType.OutOfIndex;
    public PopupType popupType
    {
        get
        {
            return mPopupType;
        }
    }

    //static stack;
    protected static List<PopupUI> s_popupStack = new List<PopupUI>();


    public static List<PopupUI> popupStack
    {
        get
        {
            return s_popupStack;
        }
    }

    public UIPanel[] popupPanel;
    public GameObject[] SequenceDepthObjects;

    public Transform boxArea;
    public UITexture backGround;

    public UISprite backGroundSpirte;

    public float minBgAlpha = 0.64f;

    public float m_showAnimTime = 0.3f;
    public float m_hideAnimTime = 0.3f;



    /// <summary>
    /// Invoked each time the show animation ends; it starts as an empty lambda, so it can be called
    /// without a null check.
    /// </summary>
    public System.Action EndShowAnimate = () => { };

	public bool isAndroidBackButtonClose = true;

    public TweenPosition movePosition;
    /// <summary>
    /// When set, the popup starts closing right after it finishes opening, and the OK action runs
    /// on close.
    /// </summary>
    public bool autoHide;

    /// <summary>
    /// OnDestroy fires and clears this the first time no popup is open and the queue is empty, so
    /// it runs once per assignment.
    /// </summary>
    public static System.Action FinishQueuePopup = null;

    protected System.Action m_okAction;
    protected System.Action m_cancelAction;
    protected System.Action m_callBack;

    protected int defaultDrawOrder = 200;

    protected bool m_showAnim = false;             // 애니메이션 사용
    protected float m_showAnimTimer = 0.0f;    // 애니메이션 타이머

    protected bool m_hideAnim = false;
    protected float m_hideAnimTimer = 0.0f;

    // 새로운 대기 큐
    static Queue<PopupQueueData> m_popupQueue = new Queue<PopupQueueData>();
    private class PopupQueueData : Nullable
    {
        public PopupType popupType;
        public PopupData popupData;
        public System.Action okAction;
        public System.Action cancelAction;

        public PopupQueueData(PopupType popupType, PopupData popupData, System.Action okAction, System.Action cancelAction)
        {
            this.popupType = popupType;
            this.popupData = popupData;
            this.okAction = okAction;
            this.cancelAction = cancelAction;
        }
    }
    public int LowDepth
    {
        get;
        protected set;
    }

    private void Awake()
    {
        OnAwake();
    }

    private void Start()
    {
        List<UILabel> lists = UnityProxy.FindComponents<UILabel>(gameObject);
        LanguageHelper.AddonLanguageExt(lists);
        OnStart();
    }

    public virtual void OnAwake()
    {
    }
    public virtual void OnStart() { }


    /// <summary>
    /// Returns null when no prefab named after the PopupType is found under MR/Popup/. Example with
    /// defaultDrawOrder 200 and two open popups: the base is 220, panel 0 gets 220, panel 1 gets
    /// 221, sequence object 0 gets 221, and LowDepth is 220.
    /// </summary>
    static public PopupUI CreateUI(PopupType popupType, Transform parent, Vector3 localPosition)
    {
        Debug.Log("HDSDK: popupType: " + popupType.ToString());
        //스택에 널이 들어가는 현상 방지
        if (s_popupStack.Contains(null))
            s_popupStack.RemoveAll(item => item == null);

        GameObject go;
        go = ResourcesManager.LoadAsset<GameObject>(AssetManager.AssetBundleType.Prefab, "MR/Popup/" + popupType.ToString());

        if (go != null)
        {
            GameObject goUI = GameObject.Instantiate(go) as GameObject;

            goUI.transform.parent = parent;
            goUI.transform.localPosition = localPosition;
            goUI.transform.localScale = Vector3.one;




            PopupUI popupUI = goUI.GetComponent<PopupUI>();
            for (int i = 0; i < popupUI.popupPanel.Length; ++i)
            {
                if (popupUI.popupPanel[i] == null)
                    continue;
                popupUI.popupPanel[i].depth = popupUI.defaultDrawOrder + (10 * PopupUI.popupStack.Count) + i;
                popupUI.popupPanel[i].sortingOrder = popupUI.defaultDrawOrder + (10 * PopupUI.popupStack.Count) + i;
            }

            for (int i = 0; i < popupUI.SequenceDepthObjects.Length; ++i)
            {
                // Objects without a UIPanel get their depth through Util.SetSpineDepth on their
                // SkeletonAnimation.
                UIPanel tempPlanel = popupUI.SequenceDepthObjects[i].GetComponent<UIPanel>();
                if (tempPlanel)
                {
                    tempPlanel.depth = popupUI.defaultDrawOrder + (10 * PopupUI.popupStack.Count) + 1 + i;
                    tempPlanel.sortingOrder = popupUI.defaultDrawOrder + (10 * PopupUI.popupStack.Count) + 1 + i;
                }
                else
                    Util.SetSpineDepth(popupUI.SequenceDepthObjects[i].GetComponent<SkeletonAnimation>(), popupUI.defaultDrawOrder + (10 * PopupUI.popupStack.Count) + 1 + i);
            }

            if (popupUI)
                popupUI.LowDepth = popupUI.defaultDrawOrder + (10 * PopupUI.popupStack.Count);

            return popupUI;
        }
        else
        {

            return null;
        }
    }

    /// <param name="hideMainDropDownMenu">드랍다운 메뉴가 열린 상태로 팝업이 나왔을때, 팝업아니라 배경 화면이 클릭이 되서, 자동으로 드랍다운 메뉴가 해제되는 경우가 있음. 강제로 팝업이 나오기전에 닫음</param>
    static public PopupUI ShowPopup(PopupType popupType, PopupData popupData = null, System.Action okAction = null, System.Action cancelAction = null, bool hideMainDropDownMenu = true)
    {
        PopupUI PopupItemUI = PopupUI.CreateUI(popupType, UI_Singleton<UIManager>.Instance.uiParent, Vector3.zero);
        if (PopupItemUI != null)
        {
            PopupItemUI.SetPopupInfo(popupType, popupData, okAction, cancelAction, null);
            if (!s_popupStack.Contains(PopupItemUI))
                s_popupStack.Add(PopupItemUI);
        }

        // Runs whether or not the popup was created.
        if (hideMainDropDownMenu)
            UI_Singleton<GameUI>.Instance.HideDropDownMenu();

        return PopupItemUI;
    }

    /// <summary>
    /// The popup leaves the stack before ShowQueuePopup runs, because the queue only advances when
    /// the stack is empty; closing the last open popup therefore opens the next queued one.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (s_popupStack != null && s_popupStack.Contains(this))
        {
            s_popupStack.Remove(this);
        }

        ShowQueuePopup();

        // Checked after the queue step, so if a queued popup was just shown, FinishQueuePopup
        // keeps waiting.
        if (0 >= s_popupStack.Count && 0 >= m_popupQueue.Count && FinishQueuePopup != null)
        {
            FinishQueuePopup();
            FinishQueuePopup = null;
        }

        if (onDestoryCallback != null)
        {
            onDestoryCallback();
        }
    }
    protected virtual void OnApplicationQuit()
    {
        if (s_popupStack != null && s_popupStack.Contains(this))
        {
            s_popupStack.Remove(this);
        }
    }

    // instance function
    // 팝업 초기값 설정.
    public virtual void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, System.Object param = null)
    {
        mPopupType = popupType;

        m_okAction = okAction;
        m_cancelAction = cancelAction;
        if (movePosition != null)
        {
            _EndShowAnim();
            movePosition.Play(true);
        }
        else
        {
            _StartShowAnim();
        }
    }

    /// <summary>
    /// Jumps straight to the opened state: full alpha, scale one and no pending callback. boxArea
    /// is used here without a null check, so popups with movePosition need it set.
    /// </summary>
    void _EndShowAnim()
    {
        m_showAnim = false;     // 보여지기 애니메이션
        m_showAnimTime = 0.3f;    // 보여지기 애니메이션 시간
        m_showAnimTimer = 0.0f;   // 보여지기 애니메이션 타이머

        m_hideAnim = false;
        m_hideAnimTimer = 0.0f;
        m_hideAnimTime = 0.3f; 

        if (backGround != null)
        {
            backGround.alpha = 1f;
        }

        if (backGroundSpirte)
        {
            backGroundSpirte.alpha = 1f;
        }


        boxArea.localScale = Vector3.one;

        m_callBack = null;
    }

    void _StartShowAnim()
    {
        m_showAnim = true;     // 보여지기 애니메이션
        m_showAnimTime = 0.3f;    // 보여지기 애니메이션 시간
        m_showAnimTimer = 0.0f;   // 보여지기 애니메이션 타이머

        m_hideAnim = false;
        m_hideAnimTimer = 0.0f;
        m_hideAnimTime = 0.3f;

        if (backGround != null)
        {
            backGround.alpha = 0.1f;
        }

        if (backGroundSpirte)
        {
            backGroundSpirte.alpha = 0.1f;
        }

        if (null != boxArea)
            boxArea.localScale = Vector3.zero;

        // Only an auto-hiding popup gets its callback here; other popups set it when a button is
        // clicked.
        m_callBack = autoHide ? m_okAction : null;


    }



    protected virtual void Update()
    {
        if (m_showAnim)
        {
            m_showAnimTimer += RealTime.deltaTime;
            // Progress runs from 0 to 1. Example: 0.15 s into a 0.3 s animation gives 0.5, and
            // alpha becomes max(0.64 × 0.5, 0.1) = 0.32.
            float time = m_showAnimTimer / m_showAnimTime;
            time = time > 1f ? 1f : time;

            if (null != boxArea)
                boxArea.localScale = Vector3.one * Easing.EaseInOut(time, EasingType.Cubic);

            if (backGround != null)
            {
                backGround.alpha = Mathf.Max(minBgAlpha * time, 0.1f);
            }

            if (backGroundSpirte)
            {
                backGroundSpirte.alpha = Mathf.Max(minBgAlpha * time, 0.1f);
            }


            if (m_showAnimTimer >= m_showAnimTime)
            {
                m_showAnim = false;
                EndShowAnimate();

                // 사라지기 애니메이션

                if (autoHide)
                {
                    m_hideAnim = true;
                }
            }
        }

        else if (m_hideAnim)
        {
            m_hideAnimTimer += RealTime.deltaTime;
            float time = m_hideAnimTimer / m_hideAnimTime;
            time = time > 1f ? 1f : time;



            if (null != boxArea)
                boxArea.localScale = Vector3.one * Easing.EaseInOut(1f - time, EasingType.Cubic);

            if (backGround != null)
            {
                backGround.alpha = Mathf.Max(0.7f * (1 - time), 0.1f);
            }

            if (backGroundSpirte)
            {
                backGroundSpirte.alpha = Mathf.Max(0.7f * (1 - time), 0.1f);
            }


            // The popup is destroyed at 60 percent of the hide time, 0.18 s of 0.3 s, before the
            // fade reaches its end.
            if (time >= 0.6)
            {
                _hideUI();
            }
        }
    }
    public virtual void Refresh()
    {

    }
    public virtual void SetData(PopupData popupData)
    {
    }

    static public void RefreshAll()
    {
        for (int i = 0; i < s_popupStack.Count; ++i)
        {
            s_popupStack[i].Refresh();
        }
    }

    /// <summary>
    /// The popup leaves the stack and its callback runs before it is destroyed, so a popup the
    /// callback opens is already on the stack when OnDestroy checks the queue. DestroyImmediate
    /// runs OnDestroy at once.
    /// </summary>
    public virtual void _hideUI()
    {
        if (s_popupStack.Contains(this))
        {
            s_popupStack.Remove(this);
        }
        
        if (m_callBack != null)
        {
            m_callBack();
            m_callBack = null;
        }

		DestroyImmediate(gameObject);
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
    }

    /// <summary>
    /// With a tween, _hideUI is hooked to the tween's onFinished and the tween plays backwards;
    /// without one, the popup is destroyed at once.
    /// </summary>
    public virtual void HideUI()
    {
        if (movePosition != null)
        {
            EventDelegate.Add(movePosition.onFinished, _hideUI);
            movePosition.Play(false);
        }
        else
        {
            _hideUI();
        }
    }

    public void PlaySoundHideUI()
    {
        SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
        HideUI();
    }

    /// <summary>
    /// Closes only the top popup, after purging destroyed entries; it does nothing when no popup is
    /// open.
    /// </summary>
    static public void HidePopup()
    {
        if (s_popupStack.Count > 0)
        {
            PopupUI go;

            //스택에 널이 들어가는 현상 방지
            if (s_popupStack.Contains(null))
                s_popupStack.RemoveAll(item => item == null);
            if (s_popupStack.Count == 0)
                return;

            go = s_popupStack[s_popupStack.Count - 1];// peek();
            go.HideUI();
        }
    }

    /// <summary>
    /// _hideUI removes index 0, so the list shrinks on each pass. When the last popup goes,
    /// OnDestroy may open a queued one, which this loop then closes too, so the queue is drained as
    /// well.
    /// </summary>
    static public void HideAllPopup()
    {
        while (s_popupStack.Count > 0)
        {
            s_popupStack[0]._hideUI();
        }
    }


    /// <summary>
    /// Clicks are ignored while the show animation is under 80 percent done, for example before
    /// 0.24 s of 0.3 s. The stored action runs later, in _hideUI.
    /// </summary>
    public virtual void OnClickOK()
    {
        if (!m_showAnim || !((m_showAnimTimer < m_showAnimTime * 0.8f)))
        {
            SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
            m_callBack = m_okAction;
            HideUI();
        }
    }

    public virtual void OnClickCancel()
    {
        if (!m_showAnim || !((m_showAnimTimer < m_showAnimTime * 0.8f)))
        {
            SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
            m_callBack = m_cancelAction;
            HideUI();
        }
    }

    /// <summary>
    /// Update only reaches the hide branch once the show animation has ended.
    /// </summary>
    public void HideAnimation()
    {
        m_hideAnim = true;
    }

    /// <summary>
    /// Always enqueues; the popup shows at once only if nothing is open, otherwise it waits for
    /// OnDestroy.
    /// </summary>
    static public void ShowQueuePopup(PopupType popupType, PopupData popupData = null, System.Action okAction = null, System.Action cancelAction = null)
    {
        PopupQueueData popupQueueData = new PopupQueueData(popupType, popupData, okAction, cancelAction);

        m_popupQueue.Enqueue(popupQueueData);
        ShowQueuePopup();
    }

    /// <summary>
    /// Shows at most one queued popup per call; the next one waits for that popup to close.
    /// </summary>
    static public void ShowQueuePopup()
    {
        if (0 >= s_popupStack.Count && 0 < m_popupQueue.Count)
        {
            PopupQueueData item = m_popupQueue.Dequeue();
            ShowPopup(item.popupType, item.popupData, item.okAction, item.cancelAction);
        }
    }


    public System.Action onDestoryCallback;
}
