/*
 * Keeps a long data list scrolling inside an NGUI scroll view while only a fixed number of item
 * objects exist, moving items that leave the viewport to the other end and rebinding them to the
 * data at their new cell. setData resets the view and sizes the slot count, then Update walks a
 * small state machine: Start places the end-line marker, Drawing builds one slot every
 * mAddSlotTime seconds, End runs a pending selection callback once, and Idle checks the panel
 * position every frame to recycle items. One object is pinned at data index 0, one at the last
 * index, and the middle objects cycle through the indexes in between. An item's data index is
 * derived from its local position divided by the cell size, so moving a transform and then calling
 * _SetItemData is how rebinding happens. UpdateData swaps in a new list in place and grows the
 * slot set when needed, falling back to setData when the grid is not idle or the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リストスクロールベース
/// </summary>
[RequireComponent(typeof(UIGrid))]
public abstract class ListGridBase : MonoBehaviour
{
	// セルの絶長
	public float cellWidth = 100.0f;
	/// <summary>
	/// Same as cellWidth for vertical lists; e.g. 100 means data index k sits at y = -100k.
	/// </summary>
	public float cellHeight = 100.0f;
	//region override normal public vars=========================
    protected UIScrollView mScrollView;
    protected UIPanel mPanel;
    protected Transform mPanelTrans;
    protected Transform mTrans;
    protected GameObject mDefaultArea;
    /// <summary>
    /// Read once in Awake from the clip region; used for the slot count and the near-end checks in
    /// UpdateData.
    /// </summary>
    protected float mScrollWidth;   // それ自体の幅
    protected float mScrollHeight;  // それ自体の高さ
    /// <summary>リストアイテム</summary>
    public GameObject listItem;
    /// <summary>
    /// Prefab placed by _SetListSequence0; its instance is kept in mEndLineInstance so rebuilds
    /// reuse one copy.
    /// </summary>
    public GameObject endLineObject;//終了文字
    private GameObject mEndLineInstance;

    /// <summary>
    /// Middle item objects in use, excluding the pinned first and last objects; _SetPosition cycles
    /// them by jumping a whole list length (cell size times this count).
    /// </summary>
    protected List<ListObjectBase> mListObjectList = new List<ListObjectBase>();
    /// <summary>
    /// Pool of middle objects from earlier builds; setData moves active ones here, and
    /// SetListSequence2 and UpdateData read it by slot number before instantiating new ones.
    /// </summary>
    protected List<ListObjectBase> mCashListObjectList = new List<ListObjectBase>();

    /// <summary>
    /// Pinned to data index 0 at the origin; _SetItemData lets only this object show index 0.
    /// </summary>
    protected ListObjectBase mFirstListObject;  // 最初のリストオブジェクト
    /// <summary>
    /// Pinned to the last data index at (Count - 1) cells; only this object may show that index.
    /// </summary>
    protected ListObjectBase mLastListObject;   // 最後のリストオブジェクト

    protected List<ListDataBase> mDataList = new List<ListDataBase>(); // 一覧データ
    /// <summary>
    /// Panel position recorded by the last _SetPosition pass; _SetIndex measures the next scroll
    /// against it to tell a small move from a jump.
    /// </summary>
    protected Vector3 mPanelPosition = Vector3.zero;	// スクロール位置

    [HideInInspector]
    private int mDumpItemN = 2;  //ダンプを置くための空き枠
    /// <summary>
    /// Data index of the first middle item as last set by _SetIndex; _Reposition lays items out
    /// from here.
    /// </summary>
    protected int mIndex = 0;

    /// <summary>コールバック アイテムリスト構築終了</summary>
    protected Action mSetItemEndAction = null;

    /// <summary>
    /// Build phases driven by Update: Idle recycles, Start prepares, Drawing adds one slot per
    /// tick, End runs the pending callback and returns to Idle.
    /// </summary>
    public enum Status
    {
        Idle,
        Start,
        Drawing,
        End,
    }

    protected ListGridBase.Status mStatus = ListGridBase.Status.Idle;
    /// <summary>
    /// Time.time after which Drawing may build the next slot; each build pushes it mAddSlotTime
    /// ahead.
    /// </summary>
    protected float mListDrawDelayTime = 0;
    protected float mListDrawDelayTimer = 0;
    /// <summary>
    /// Seconds between slot builds; with 11 slots the staged build takes at least about 0.77 s.
    /// </summary>
    protected float mAddSlotTime = 0.07f;
    /// <summary>
    /// Total slots including the first and last objects: min(visible + 6, data count) with the
    /// default spare count.
    /// </summary>
    private int mItemN;
    /// <summary>
    /// Data count at the last build; SetSelectedIndex clamps against it and UpdateData compares it
    /// with a new list to detect growth.
    /// </summary>
    private int mDataN;

	//========================================================

    // ドラック移動自体の列
    public UIScrollView.Movement  currentMovement
    {
    	get {
            return mScrollView.movement;
        }
    }

	/// <summary>現在表示の上部のインデックス</summary>
	public int currentIndex
    {
        get 
        {
            // Derives the index of the topmost or leftmost visible cell from the panel offset:
            // vertical lists scroll toward positive y, horizontal ones toward negative x. E.g.
            // panel y 250 with cellHeight 100 gives floor(2.5) = 2; a panel pulled past the start
            // gives negative values.
            int index;
            if(currentMovement != UIScrollView.Movement.Horizontal)
            {
                var pos = mPanelTrans.localPosition;
                index = Mathf.FloorToInt(pos.y / cellHeight);
            }
            else
            {
                var pos = mPanelTrans.localPosition;
                index = Mathf.FloorToInt(-pos.x / cellWidth);
            }

            return index;
        }
    }

    /// <summary>
    /// [オーバーロード]初期化
    /// </summary>
    public virtual void Awake()
	{
		// Every later method relies on the scroll view and panel cached here, so the grid has to
		// sit under a UIScrollView.
		mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        mPanel = mScrollView.GetComponent<UIPanel>();
        mPanelTrans = mPanel.transform;

		// finalClipRegion holds the centre in x and y and the size in z and w; only the size is
		// kept.
		mScrollWidth = mPanel.finalClipRegion.z;
		mScrollHeight = mPanel.finalClipRegion.w;

        mTrans = transform;

        // Creates, once per component, a widget the size of the clip region directly under the
        // panel.
        if (mDefaultArea == null) {
            mDefaultArea = new GameObject("DefaultArea");
            mDefaultArea.layer = gameObject.layer;
            mDefaultArea.transform.parent = mPanelTrans;
            mDefaultArea.transform.localScale = Vector3.one;
            mDefaultArea.transform.localPosition = Vector3.zero;

            var widget = mDefaultArea.AddComponent<UIWidget>();
            widget.width = Mathf.RoundToInt(mScrollWidth);
            widget.height = Mathf.RoundToInt(mScrollHeight);
        }
    }

    /// <summary>
    /// 準備
    /// </summary>
	private void _SetIndex(int newIndex)
	{
        // Chooses between a full relayout and an incremental recycle: if the panel moved more than
        // two cells since mPanelPosition was recorded, items may be several list lengths behind,
        // so _Reposition rebuilds them; otherwise a change of index triggers one _SetPosition
        // pass.
        bool isScroll = false;
        if (currentMovement != UIScrollView.Movement.Horizontal)
        {
            var scrollLength = mPanelPosition.y;
            var scrollLengthVec = mPanelTrans.localPosition;
            isScroll = Mathf.Abs(scrollLength - scrollLengthVec.y) > cellHeight * 2;
        }
        else
        {
            var scrollLength = mPanelPosition.x;
            var scrollLengthVec = mPanelTrans.localPosition;
            isScroll = Mathf.Abs(scrollLength - scrollLengthVec.x) > cellWidth * 2;
        }

        // Keeps the start index where the middle block still fits before the data end: with 30
        // items and 9 middle objects the upper bound is 20.
        newIndex = Mathf.Clamp(newIndex, 0, mDataList.Count - mListObjectList.Count - 1);
        if (isScroll)
		{
			mIndex = newIndex;
            _Reposition();
        }
        else if(mIndex != newIndex)
        {
            mIndex = newIndex;
            _SetPosition();
        }
    }

    /// <summary>
    /// 再配置
    /// </summary>
	private void _Reposition()
    {
        var index = 0;
        // At index 0 the first cell belongs to the pinned first object, so middle items start one
        // cell later.
        if (mIndex == 0) {
            ++index;
        }

        int countTcache = 0;
        while (countTcache < mListObjectList.Count)
        {
            // Middle item k lands at cell mIndex + k (one more at the top); e.g. mIndex 12 and
            // cellHeight 100 puts the first one at y = -1200.
            if (currentMovement != UIScrollView.Movement.Horizontal)
            {
                mListObjectList[countTcache].TransformCached.localPosition = new Vector3(0, -(mIndex + index) * cellHeight, 0);
            }
            else
            {
                mListObjectList[countTcache].TransformCached.localPosition = new Vector3((mIndex + index) * cellWidth, 0, 0);
            }
            // Binding reads the index back from the position, so it has to follow the move.
            _SetItemData(mListObjectList[countTcache]);

            ++index;
            ++countTcache;
        }

        // A normal pass then wraps items whose cell falls outside the window and records the panel
        // position.
        _SetPosition();
    }

    /// <summary>
    /// 座標設定
    /// </summary>
	private void _SetPosition(bool redraw = true)
    {
        // Stored so _SetIndex can measure the next scroll against this pass.
        mPanelPosition = mPanelTrans.localPosition;   //現在の座標

        for (int count = 0; count < mListObjectList.Count; count++)
        {
            // Uses UnityEngine.Object's bool conversion, so destroyed entries are skipped.
            if (mListObjectList[count] == true)
            {
                if (currentMovement != UIScrollView.Movement.Horizontal)
                {
                    // Item y plus panel y is the item's offset inside the panel; above cellHeight
                    // + 10 it has left the top by more than a cell, so it jumps one list length
                    // down. E.g. cellHeight 100, 9 items, panel y 250, item at -100: 150 > 110, so
                    // it moves to -1000 and shows index 10.
                    if (this.mListObjectList[count].TransformCached.localPosition.y + mPanelPosition.y > cellHeight + 10) //前へ移動
                    {
                        // The jump is made only when it lands before the last index, which belongs
                        // to the pinned last object; with 30 items, -1000 > -2900 passes.
                        if (this.mListObjectList[count].TransformCached.localPosition.y - (cellHeight * mListObjectList.Count) > -(mDataList.Count - 1) * cellHeight)
                        {
                            this.mListObjectList[count].TransformCached.localPosition = new Vector3(0, this.mListObjectList[count].TransformCached.localPosition.y - (cellHeight * mListObjectList.Count), 0);

                            // With redraw false only positions change; UpdateData rebinds every
                            // object itself afterwards.
                            if (redraw)
                            {
                                _SetItemData(mListObjectList[count]);
                            }
                        }
                    }
                    else if (this.mListObjectList[count].TransformCached.localPosition.y > -cellHeight * (mDataList.Count - 1) &&
                        (this.mListObjectList[count].TransformCached.localPosition.y + mPanelPosition.y >= (-cellHeight) * (mListObjectList.Count - 2) ||
                        this.mListObjectList[count].TransformCached.localPosition.y + cellHeight * mListObjectList.Count > -cellHeight))
                    {
                        continue;
                    }
                    else{
                        // Anything else is too far below the window and jumps one list length back
                        // up.
                        this.mListObjectList[count].TransformCached.localPosition = new Vector3(0, this.mListObjectList[count].TransformCached.localPosition.y + (cellHeight * mListObjectList.Count), 0);
                        if (redraw)
                        {
                            _SetItemData(mListObjectList[count]);
                        }
                    }
                }
                else
                {
                    var localPosition = this.mListObjectList[count].TransformCached.localPosition;

                    // Horizontal mirror: items have positive x and the panel moves toward negative
                    // x, so an item more than cellWidth + 10 left of the view jumps one list
                    // length right, if that stays before the last index.
                    if (localPosition.x + mPanelPosition.x < -(cellWidth + 10)) //前へ移動
                    {

                        if (mListObjectList[count].TransformCached.localPosition.x + cellWidth * mListObjectList.Count < ((mDataList.Count - 1) * cellWidth))
                        {
                            this.mListObjectList[count].TransformCached.localPosition = new Vector3(this.mListObjectList[count].TransformCached.localPosition.x + (cellWidth * mListObjectList.Count), 0, 0);

                            if (redraw)
                            {
                                _SetItemData(mListObjectList[count]);
                            }
                        }
                    }
                    else if (this.mListObjectList[count].TransformCached.localPosition.x < cellWidth * (mDataList.Count - 1) &&
                        (this.mListObjectList[count].TransformCached.localPosition.x + mPanelPosition.x <= cellWidth * (mListObjectList.Count - 2) ||
                        this.mListObjectList[count].TransformCached.localPosition.x - cellWidth * mListObjectList.Count < cellWidth))
                    {
                        continue;
                    }
                    else
                    {
                        //右にいる場合
                        this.mListObjectList[count].TransformCached.localPosition = new Vector3(this.mListObjectList[count].TransformCached.localPosition.x - (cellWidth * mListObjectList.Count), 0, 0);
                        if (redraw)
                        {
                            _SetItemData(mListObjectList[count]);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// アイテムデータ設定
    /// </summary>
	private bool _SetItemData(ListObjectBase item, bool redraw = true)
	{
		//1個目のListObjectの場合
        int minIndex = (mFirstListObject == item) ? -1 : 0;
        //最後のリストの場合
        int maxIndex = (mLastListObject == item || (mDataList.Count == 1 && mFirstListObject == item)) ? mDataList.Count : mDataList.Count - 1;
        // Exclusive bounds split the indexes: the first object's range starts at 0 (min -1),
        // middle objects accept 1..Count-2, and the last object's lower bound is raised to Count-2
        // so it accepts only Count-1. With Count 10, a middle item at index 9 is rejected while
        // the last object there passes 8 < 9 < 10. A single-item list lets the first object show
        // index 0.
        if (mLastListObject != null && mLastListObject == item){
            minIndex = Mathf.Max(0, maxIndex - 2);
        }

        //現在のindex
		int index;
        //縦スクロールモードだったら
        if (currentMovement != UIScrollView.Movement.Horizontal)
        {
            // The index comes from the position: y -300 with cellHeight 100 gives 3; the cast
            // truncates toward zero, so -350 also gives 3.
            index = -(int)(item.TransformCached.localPosition.y / cellHeight);
        }
        else
        {
            index = (int)(item.TransformCached.localPosition.x / cellWidth);
        }

        // Any exception inside makes the item count as not bound.
        try
		{
            //表示している状態ければ
			if (item.gameObject.activeSelf)
			{	
                //表示インデックスの値がデータにあれば
				if (index > minIndex && index < maxIndex)
				{
					// The item receives its index, then its data, then a load request, each by
					// SendMessage to components on its GameObject.
					item.SendMessage("setIndex", index);
					item.SendMessage("SetData", mDataList[index]);
					_DrawListObject(item);
                    // With redraw set the last object is also asked to load again after each bind.
                    if (mLastListObject != null && mLastListObject.gameObject.activeSelf && redraw)
                    {
						_DrawListObject(this.mLastListObject);
					}
                    return true;
				}
                // An index outside the object's range returns false with nothing changed;
                // UpdateData hides such objects.
                return false;
			}
            // Inactive objects report success untouched, so callers do not hide them a second
            // time.
            return true;
		}
		catch (Exception)
		{
            return false;
        }
	}

    /// <summary>
    /// 描画
    /// </summary>
	private void _DrawListObject(ListObjectBase item)
	{
        //アクティブだったら
        if (item.gameObject.activeSelf){
			// Load requests go only to active objects.
			item.SendMessage("setLoad");
		}
	}

    /// <summary>
    /// [オーバーロード]
    /// </summary>
	protected void setAllItemImgLoad()
	{
        //一番初めのリストオブジェクトがNULLではない場合
		if (mFirstListObject != null){
			// Rebinds every object in place, first, middles, then last, with redraw off so the
			// last object is not asked to load repeatedly.
			_SetItemData(this .mFirstListObject, false);
		}

        //リストのオブジェクトを回してnullじゃない場合
        int countTcache = 0;
        while (countTcache < mListObjectList.Count)
		{
			_SetItemData(mListObjectList[countTcache], false);
            ++countTcache;
        }

        //最後のリストオブジェクトがNULLではない場合
        if (mLastListObject != null)
        {
			_SetItemData(mLastListObject, false);
		}
	}

	/// <summary>
	/// リスト更新
	/// </summary>
	public void setData(List<ListDataBase> list, int index = 0)
    {
        // Full reset: the pinned first and last objects are created once from listItem and hidden
        // here, and every middle object goes back to the pool hidden, so the staged build starts
        // from nothing.
        if (mFirstListObject != null){
			mFirstListObject.Hide();
		}else{
			var go2 = UnityEngine.Object.Instantiate(this.listItem) as GameObject;
            mFirstListObject = go2.GetComponent<ListObjectBase>();
			mFirstListObject.TransformCached.parent = transform;
			mFirstListObject.TransformCached.localScale = Vector3.one;
			mFirstListObject.Hide();
		}

        if (mLastListObject != null){
			mLastListObject.Hide();
		}else{
			var obj = UnityEngine.Object.Instantiate(this.listItem) as GameObject;
			mLastListObject = obj.GetComponent<ListObjectBase>();
			mLastListObject.TransformCached.parent = transform;
			mLastListObject.TransformCached.localScale = Vector3.one;
			mLastListObject.Hide();
		}

        int count = 0;
        while (count < mListObjectList.Count)
		{
            // The Contains check keeps the pool free of duplicates across repeated resets.
            if(!mCashListObjectList.Contains(mListObjectList[count])){
                mCashListObjectList.Add(mListObjectList[count]);
            }
            mListObjectList[count].Hide();
            ++count;
        }
        mListObjectList.Clear();

        // The caller's list is kept by reference; later changes to it are seen by the grid.
        mDataList = list;
        mIndex = 0;

        // Only the scroll axis is reset to zero; the cross axis keeps its current value.
        if (currentMovement == UIScrollView.Movement.Horizontal)
        {
            mPanelPosition = new Vector3(0, mPanelTrans.localPosition.y, mPanelTrans.localPosition.z);    
        }else{
            mPanelPosition = new Vector3(mPanelTrans.localPosition.x, 0, mPanelTrans.localPosition.z);    
        }   
        
        // A nonzero start index is deferred into the end callback, since the items it scrolls to
        // exist only after the staged build.
        if(index != 0){
            mSetItemEndAction = () => {
				SetSelectedIndex(index);
			};
        }
        else
        {
            mSetItemEndAction = null;
        }

        mScrollView.enabled = true;
        // Stops any running spring so it cannot pull the panel away from the reset position.
        SpringPanel sp = mPanel.GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }

        mScrollView.RestrictWithinBounds(true);
        // Zeroing clipOffset together with the panel position puts the view back at the start.
        mPanel.clipOffset = Vector2.zero;
        mPanelTrans.localPosition = mPanelPosition;
        mScrollView.UpdateScrollbars(false);


        // Slots needed are the visible cells plus two spare on each side plus the two pinned ends.
        // E.g. height 500 and cellHeight 100: 5 + 4 + 2 = 11 slots, or 8 when only 8 items exist.
        if (currentMovement == UIScrollView.Movement.Horizontal)
        {
            mShowItemN = Mathf.CeilToInt(mScrollWidth / cellWidth);
        }
        else
        {
            mShowItemN = Mathf.CeilToInt(mScrollHeight / cellHeight);
        }
        var n = mShowItemN + mDumpItemN * 2 + 2;
        this.mItemN = Mathf.Min(n, mDataList.Count);

        //表示する数
        this.mDataN = mDataList.Count;
        // Only flags the build; Update performs it over later frames.
        this._SetList();
    }

    /// <summary>
    /// Cells that fit in the viewport, rounded up.
    /// </summary>
    private int mShowItemN = 0;

	/// <summary>
	/// リスト更新
	/// </summary>
	/// <param name="list">List.</param>
    public virtual void UpdateData(List<ListDataBase> list, int index = -1)
	{
        // The in-place path needs a finished, idle build with both pinned objects and a non-empty
        // list; otherwise the call becomes a full setData, with a null list turned into an empty
        // one and a negative index into 0.
        if (mStatus != ListGridBase.Status.Idle || mItemN == 0 || mFirstListObject == null || mLastListObject == null || list == null || list.Count == 0)
        {
			this.setData(list ?? new List<ListDataBase>(), Mathf.Max(index, 0));
            return;
		}

        //要素数が足りない場合は最終のアイテムのインデックス保持/再選択
        if ((list != null) && (mDataN < list.Count) && index == -1 && mLastListObject != null)
        {
            // On growth with no requested index, if the panel is already near the old end, the
            // last object's index is kept so the view can return to it after the list grows.
            if (currentMovement == UIScrollView.Movement.Horizontal)
            {
                //取得したIndexの場所に存在しているか
                if ((Mathf.Abs(this.mLastListObject.TransformCached.localPosition.x) + cellWidth * 0.3f - mScrollWidth) < Mathf.Abs(mPanelTrans.localPosition.x))
                {
                    index = mLastListObject.index;
                }
            }
            else
            {
                //取得したIndexの場所に存在しているか
                if ((Mathf.Abs(this.mLastListObject.TransformCached.localPosition.y) + cellHeight * 0.3f - mScrollHeight) < Mathf.Abs(mPanelTrans.localPosition.y))
                {
                    index = mLastListObject.index;
                }
            }
        }


        // Swapped in before sizing so every bind below reads the new list.
        this.mDataList = list;

        if (currentMovement == UIScrollView.Movement.Horizontal)
        {
            mShowItemN = Mathf.CeilToInt(mScrollWidth / cellWidth);
        }
        else
        {
            mShowItemN = Mathf.CeilToInt(mScrollHeight / cellHeight);
        }
        var n = mShowItemN + mDumpItemN * 2 + 2;
		var num2 = Mathf.Min(n, list.Count);
        bool isUpdate = false;

        // アイテム数の増減
        var notContainsObjectList = new List<ListObjectBase>();
        // When the slot count grows, new middle objects are appended after the furthest current
        // one; a shrink needs no step here because objects without data are hidden further down.
        if (this.mItemN < num2)
        { 
            //アイテム数が増加している場合

        ListObjectBase listObject = null;
        Transform transform = null;

      
		//表示中ではないのを取得
        ListObjectBase minIndexObject = mFirstListObject;
        // Starting from the first object means a grid with no middles appends right after index 0.
        Vector3 assemblePosition = mFirstListObject.transform.localPosition;
        var num4 = mListObjectList.Count;
        var countNum4 = 0;
        // Orders pooled objects that are in the active list before the others, so reading the pool
        // from the active count onward prefers objects not already shown.
        this.mCashListObjectList.Sort(delegate (ListObjectBase obj1, ListObjectBase obj2) {
            if ( 
                 (this.mListObjectList.Contains(obj1) && this.mListObjectList.Contains(obj2)) ||
                 (!this.mListObjectList.Contains(obj1) && !this.mListObjectList.Contains(obj2))
            ){
                return 0;
            }

            if (this.mListObjectList.Contains(obj1))
            {
                return -1;
            }
            else
            {
                return 1;
            }
        });

        countNum4 = 0;
        // Finds the middle object with the largest index; new objects are spaced one cell after
        // its position.
        while (countNum4 < num4)
        {
            //現在のリストのインデックスが表示しているオブジェクトインデックスよりも小さい場合
            if (minIndexObject == null || minIndexObject.index < mListObjectList[countNum4].index)
            {
                minIndexObject = mListObjectList[countNum4];
                assemblePosition = minIndexObject.transform.localPosition;
            }
            ++countNum4;
        }

        var i = num4;
        var count = 0;
        // Fills up to num2 - 2 middles because the pinned ends take two slots: with 6 middles and
        // num2 11 it adds 3, at +1, +2 and +3 cells.
        while (i < num2 - 2)
        {
            ++count;

            // Reuses the pooled object at this position, otherwise instantiates one under the
            // grid.
            if (i < mCashListObjectList.Count)
            {
                listObject = mCashListObjectList[i];
                transform = listObject.TransformCached;
            }
            else
            {
                var newItem = UnityEngine.Object.Instantiate(this.listItem) as GameObject;
                listObject = newItem.GetComponent<ListObjectBase>();
                transform = listObject.TransformCached;
                transform.parent = this.transform;
                transform.localScale = Vector3.one;
            }

            //等間隔になるように場所の指定
            if (this.currentMovement == UIScrollView.Movement.Horizontal)
            {
                transform.localPosition = assemblePosition + new Vector3(count * cellWidth, 0, 0);
            }
            else
            {
                transform.localPosition = assemblePosition + new Vector3(0, -count * cellHeight, 0);
            }
            
            //データに入れる。
            listObject.Show();
            if (!mListObjectList.Contains(listObject))
            {
                this.mListObjectList.Add(listObject);
            }

            ++i;
		}

		}

        // Counts are updated before rebinding so later passes use the new size.
        this.mItemN = num2;
        this.mDataN = mDataList.Count;

        // Positions only; binding is done object by object below so failures can be collected.
        _SetPosition(false);

        if (mFirstListObject != null)
        {
            mFirstListObject.Show();
            // A first object whose index no longer has data is hidden.
            if (!_SetItemData(mFirstListObject, false))
            {
                mFirstListObject.Hide();
            }
        }

        // Middle objects that fail to bind are gathered and removed only after the loop, so the
        // list is not changed while iterating.
        foreach ( var listObject in mListObjectList){
            listObject.Show();
				//表示インデックスの値がデータにあれば
                if (!_SetItemData(listObject, false))
				{
                    notContainsObjectList.Add(listObject);
				}
        }

        if (mLastListObject != null)
        {
            //最終はここで位置決定する
            if (this.currentMovement == UIScrollView.Movement.Horizontal)
            {
                // The last object is moved to the new final index, whether the list grew or
                // shrank.
                mLastListObject.TransformCached.localPosition = new Vector3((mDataList.Count - 1) * cellWidth, 0, 0);
            }
            else
            {
                mLastListObject.TransformCached.localPosition = new Vector3(0, -(mDataList.Count - 1) * cellHeight, 0);
            }

            mLastListObject.Show();
            if (!_SetItemData(mLastListObject, false))
            {
                mLastListObject.Hide();
            }
        }

        // Unbound middles are hidden and returned to the pool, leaving only objects with data in
        // the active list.
        foreach ( var go in notContainsObjectList){
            go.Hide();
            if(mListObjectList.Contains(go)){
                mListObjectList.Remove(go);
            }
            if (!mCashListObjectList.Contains(go))
            {
                mCashListObjectList.Add(go);
            }
        }

        mScrollView.enabled = true;

        SpringPanel sp = mPanel.GetComponent<SpringPanel>();

        if (sp != null)
        {
            sp.enabled = false;
        }

        // Restricting may pull the panel back when the new list is shorter than the scroll
        // position.
        mScrollView.RestrictWithinBounds(true);

        if (mLastListObject != null)
        {
            if (currentMovement == UIScrollView.Movement.Horizontal)
            {
                // isUpdate marks that the view is within about one viewport of the end, so the end
                // callback reselects.
                if ((Mathf.Abs(mLastListObject.TransformCached.localPosition.x) - (mScrollWidth - cellWidth)) < Mathf.Abs(mPanelTrans.localPosition.x))
                {
                    isUpdate = true;
                }

                // If the panel is scrolled more than a cell past the last item, the panel position
                // and clipOffset are moved together back to that point. E.g. vertical, last at
                // -900, cellHeight 100, panel y 1500: 1000 < 1500, so the panel goes to y 1000.
                if (Mathf.Abs(mLastListObject.TransformCached.localPosition.x) + cellWidth < Mathf.Abs(mPanelTrans.localPosition.x))
                {
                    mPanel.clipOffset = new Vector2(Mathf.Abs(mLastListObject.TransformCached.localPosition.x) + cellWidth, 0);
                    mPanelTrans.localPosition = new Vector3(-mPanel.clipOffset.x, mPanelTrans.localPosition.y, 0) ;
                    mScrollView.UpdateScrollbars(false);
                }
            }
            else
            {
                if ((Mathf.Abs(mLastListObject.TransformCached.localPosition.y) - (mScrollHeight - cellHeight)) < Mathf.Abs(mPanelTrans.localPosition.y))
                {
                    isUpdate = true;
                }

                if (Mathf.Abs(mLastListObject.TransformCached.localPosition.y) + cellHeight < Mathf.Abs(mPanelTrans.localPosition.y))
                {
                    mPanel.clipOffset = new Vector2(0, -(Mathf.Abs(mLastListObject.TransformCached.localPosition.y) + cellHeight));
                    mPanelTrans.localPosition = new Vector3(mPanelTrans.localPosition.x, -mPanel.clipOffset.y, 0);
                    mScrollView.UpdateScrollbars(false);
                }
            }
        }

        // An explicit index wins; otherwise isUpdate reselects the last index when its object is
        // visible, or 0.
        if (index != -1)
        {
            mSetItemEndAction = () => { SetSelectedIndex(index); };
        }
        else if (isUpdate){
            mSetItemEndAction = () =>{
                if (mLastListObject != null && mLastListObject.gameObject.activeSelf)
                {//表示されている場合
                    SetSelectedIndex(mLastListObject.index);
                }
                else
                {
                    SetSelectedIndex(0);
                }
            };
        }else{
            mSetItemEndAction = null;
        }

        // Skips the staged build: the next Update runs the callback and returns to Idle.
        mStatus = Status.End;
    }

    /// <summary>
    /// トップまで移動
    /// </summary>
    public void GoScrollTop()
    {
        SetSelectedIndex(0);
    }

    /// <summary>
    /// インデックス指定
    /// </summary>
    public void SetSelectedIndex(int index, int align = 0, float strength = 13)
    {
        // Scrolls with a spring so the index lands at a chosen alignment: align 0 puts it at the
        // start edge, align 1 moves it back by half the free view space.
        if (mDataList.Count <= 0)
        {
            return;
        }
        // Clamped to the data count of the last build.
        index = Mathf.Clamp(index, 0, mDataN - 1);
        float real = 0f;
        float viewAreaPos = 0f;
        float scrollAreaPos = 0f;
        float scrollAreaLength = 0f;

        float offsetPos = 0f;

        //縦のスクロールに指定されている場合
        if (currentMovement != UIScrollView.Movement.Horizontal)
        {
            real = cellHeight;

            if (mPanel.clipping == UIDrawCall.Clipping.SoftClip) {
                var range2 = this.mPanel.clipSoftness;
                // With soft clipping half the softness joins the alignment offset, negated on the
                // horizontal axis.
                offsetPos = range2.y / 2f;
            }

            var region2 = mPanel.finalClipRegion;
            viewAreaPos = region2.w;
            scrollAreaLength = (float)this.mDataList.Count * cellHeight;
        }
        else
        {
            real = cellWidth;
            if (this.mPanel.clipping == UIDrawCall.Clipping.SoftClip) {
                var range = this.mPanel.clipSoftness;
                offsetPos = range.x / -2f;
            }

            var region = this.mPanel.finalClipRegion;
            viewAreaPos = region.z;
            scrollAreaLength = (float)this.mDataList.Count * cellWidth;
        }

        // Lists no longer than the view never scroll. Otherwise the target is index * cell -
        // ((view - cell) / 2 + offset) * align, clamped to [0, content - view]. E.g. cell 100,
        // view 500, 20 items, index 10: align 0 gives 1000, align 1 gives 800, the maximum is
        // 1500.
        if (scrollAreaLength > viewAreaPos)
        {
            scrollAreaLength -= viewAreaPos;
            scrollAreaPos = Mathf.Clamp((float)index * real - ((viewAreaPos - real) / 2f + offsetPos) * (float)align, 0f, scrollAreaLength);
        }else{
            scrollAreaPos = 0;
        }

        if (currentMovement != UIScrollView.Movement.Horizontal)
        {
            // Vertical lists scroll toward positive y and horizontal ones toward negative x, hence
            // the sign.
            SpringPanel.Begin(this.mPanel.gameObject, new Vector2(this.mPanelTrans.localPosition.x, scrollAreaPos), strength);
        }
        else
        {
            SpringPanel.Begin(this.mPanel.gameObject, new Vector2(-scrollAreaPos, this.mPanelTrans.localPosition.y), strength);
        }
    }

    /// <summary>
    /// after reset position.
    /// </summary>
    public void ResetPosition()
    {
        // Lays middle objects at cells 1..N in order without rebinding; cell 0 is left to the
        // pinned first object.
        var num = 1;

        int count = 0;
        while (count < mListObjectList.Count)
        {
            if (currentMovement != UIScrollView.Movement.Horizontal)
            {
                this.mListObjectList[count].TransformCached.localPosition = new Vector3(0, -num * cellHeight, 0);
            }
            else
            {
                this.mListObjectList[count].TransformCached.localPosition = new Vector3(num * cellWidth, 0, 0);
            }
            num++;
            ++count;
        }
    }

    /// <summary>
    /// リスト構築
    /// </summary>
    private void _SetList()
    {
        // Dragging stays off until Drawing finishes and re-enables the scroll view.
        mStatus = Status.Start;
        mScrollView.enabled = false;
    }

	/// <summary>
	/// リスト構築
	/// </summary>
	private void _SetListSequence0()
	{
        // Without a prefab this step only logs and places no marker.
        if (listItem == null){
            Log.e("listItem is Null");
        }
        else
        {
            // Unclipped panels get no end marker.
            if (mPanel.clipping == UIDrawCall.Clipping.None){
                return;
            }

            if (currentMovement != UIScrollView.Movement.Horizontal)
            {//縦向きに通る場合
                if (endLineObject != null)
                {
                    // Instantiated once and reused on later rebuilds.
                    var obj = mEndLineInstance != null ? mEndLineInstance : UnityEngine.Object.Instantiate(endLineObject) as GameObject;
                    mEndLineInstance = obj;
                    var trans = obj.transform;
                    trans.parent = transform;
                    trans.localScale = Vector3.one;
                    // Placed one viewport height below the grid origin.
                    trans.localPosition = Vector3.zero + new Vector3(0, -this.mPanel.finalClipRegion.w, 0);
                }
            }else{
                if(endLineObject != null){
                    var obj = mEndLineInstance != null ? mEndLineInstance : UnityEngine.Object.Instantiate(endLineObject) as GameObject;
                    mEndLineInstance = obj;
                    var trans = obj.transform;
                    trans.parent = transform;
                    trans.localScale = Vector3.one;
                    // Placed one viewport width to the left of the grid origin.
                    trans.localPosition = Vector3.zero + new Vector3(-this.mPanel.finalClipRegion.z, 0, 0);
                }
            }
        }
    }


	/// <summary>
	/// リスト構築
	/// </summary>
	int mSetListSequence_i = 0;
    private void _SetListSequence1()
	{
		// Restarts the slot counter that SetListSequence2 advances once per call.
		mSetListSequence_i = 0;
	}


	/// <summary>
	/// リスト構築
	/// </summary>
	private void SetListSequence2()
	{
        // Builds one slot per call: slot 0 becomes the first object at the origin, slot mItemN - 1
        // the last object at the final data index, and the rest reuse pool entry i or a new
        // instance, placed at i cells and added to the middle list.
        ListObjectBase obj = null;
        Transform tran = null;

        if (mSetListSequence_i < this.mItemN)
		{
            //1つ目の場合
			if (mSetListSequence_i == 0 && this.mFirstListObject != null){
				obj = mFirstListObject;
				tran = obj.TransformCached;

            //最後の場合
			}else if (mSetListSequence_i == this.mItemN - 1 && this.mLastListObject != null){
				obj = mLastListObject;
				tran = obj.TransformCached;

            }else{
                //増産分の場合
                if (mSetListSequence_i < mCashListObjectList.Count)
                {
                    obj = mCashListObjectList[mSetListSequence_i];
                    tran = obj.TransformCached;
                }
			}

			//今のリストにない場合
			if(obj == null){
                //新たに追加する場合
                var go = UnityEngine.Object.Instantiate(this.listItem) as GameObject;
                obj = go.GetComponent<ListObjectBase>();
                tran = obj.TransformCached;
                tran.parent = this.transform;
                tran.localScale = Vector3.one;
			}

			obj.Show();
		}
        //表示している数を超えたので終端から再配置
        else
        {
            // Past the slot count, an existing middle object is picked cyclically by (i - (mItemN
            // - 1)) modulo the middle count.
            obj = mListObjectList[(mSetListSequence_i - (mItemN - 1)) % mListObjectList.Count];
            tran = obj.transform;
        }

		//1つ目の場合は原点にいる
		if (mSetListSequence_i == 0)
		{
			tran.localPosition = Vector3.zero;
			mFirstListObject = obj;

		}else if (mSetListSequence_i == this.mItemN - 1){
            //最後のアイテム
            if (currentMovement != UIScrollView.Movement.Horizontal){
                // The last object sits at the data end, not after the other slots: 30 items and
                // cellHeight 100 put it at y -2900.
                tran.localPosition = Vector3.zero + new Vector3(0, -(this.mDataList.Count - 1) * cellHeight, 0);
            }else{
                tran.localPosition = Vector3.zero + new Vector3((this.mDataList.Count - 1) * cellWidth, 0, 0);
            }
            this.mLastListObject = obj;
        }else{

            //等間隔になるように場所の指定
            if (this.currentMovement != UIScrollView.Movement.Horizontal)
            {
                tran.localPosition = Vector3.zero + new Vector3(0, -mSetListSequence_i * cellHeight, 0);
            }
            else
            {
                tran.localPosition = Vector3.zero + new Vector3(mSetListSequence_i * cellWidth, 0, 0);
            }

			//1つ目と最後以外は間に配置
            if ( mSetListSequence_i < this.mItemN - 1){ 
				// Added once, in slot order.
				mListObjectList.Add(obj);
			}
		}

        // Binding reads the index back from the position just set.
        _SetItemData(obj);
		mSetListSequence_i++;


    }

    private void Update()
    {
        // Each frame recomputes the visible index and lets _SetIndex recycle items.
        if(mStatus == Status.Idle)
        {
            _SetIndex(this.currentIndex);
            mScrollView.UpdateScrollbars(false);
        }
        else if (mStatus == Status.Start)
        {
            _SetListSequence0();
            _SetListSequence1();
            this.mListDrawDelayTime = Time.time;
            this.mListDrawDelayTimer = 0;
            this.mStatus = Status.Drawing;
        }
        else if (mStatus == Status.Drawing)
        {
            // One slot per mAddSlotTime spreads instantiation over several frames.
            if (mListDrawDelayTime < Time.time)
            {
                mListDrawDelayTime = Time.time + mAddSlotTime;
                mListDrawDelayTimer = 0;
                if (mSetListSequence_i < this.mItemN)
                {
                    this.SetListSequence2();
                }else{
                    // After the last slot the scroll view is re-enabled and items are fitted to
                    // the current position, starting one index before the visible one.
                    mScrollView.enabled = true;
                    mScrollView.UpdateScrollbars(false);
                    this._SetIndex(this.currentIndex - 1);
                    mStatus = Status.End;
                    mScrollView.UpdateScrollbars(true);
                }
            }
        }
        else if (mStatus == Status.End)
        {
            // The pending callback runs once and is cleared before returning to Idle.
            if(mSetItemEndAction != null){
                this.mSetItemEndAction();
                mSetItemEndAction = null;
            }
            mStatus = Status.Idle;
        }

    }
}
