/*
 * Provides a pooled vertical list for an NGUI scroll view. Subclasses supply the layout (x, first
 * y, row height), a prefab name and how to bind data to a row. InitPool hooks UpdateScroll into
 * the scroll view's callback and records its starting y and panel height. On each update, rows
 * that left the visible band are recycled, and rows entering it take a free pooled object or a new
 * prefab instance. UpdateScroll never recycles the rows at index 0 or the last index.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BaseScrollListPool<T> {

    public UIScrollView mScrollView;

    List<PoolItem> mLstGoPool = new List<PoolItem>();
    List<T> mLstData = new List<T>();

    /// <summary>
    /// Both stay -1 until InitPool runs; UpdateScroll returns early while mScrollView is null, so
    /// they are not read before then.
    /// </summary>
    float yScrollInit = -1;
    float heightScroll = -1;
    public abstract float GetItemX();

    public abstract float GetFirstItemY();

    public abstract float GetItemHeight();

    public abstract string GetPrefabName();

    public abstract void SetItemData(GameObject go, T data);

    public void InitPool(UIScrollView scrollView)
    {
        mScrollView = scrollView;
        mScrollView.mUpdateScrollCallback = UpdateScroll;

        yScrollInit = mScrollView.transform.localPosition.y;
        heightScroll = mScrollView.panel.height;
    }

    /* Private Region */

    float GetItemYPosition(int itemIdx)
    {
        float yFirstItem = GetFirstItemY();
        // With first y 0 and height 100, item 3 sits at -300.
        return yFirstItem - itemIdx * GetItemHeight();
    }

    void ScrollToFirst()
    {
        if (mScrollView == null)
            return;

        mScrollView.ResetPosition();
    }

    public void ScrollToLast()
    {
        if (mScrollView == null)
            return;
        mScrollView.SetDragAmount(0, 1, false);
        mScrollView.SetDragAmount(0, 1, true);
    }

    public void UpdateScroll(float xScroll = 0, float yScroll = 0)
    {
        if (mScrollView == null)
            return;

        float curScroll = mScrollView.gameObject.transform.localPosition.y;

        // deltaScroll is how far the view has moved from its start, and a row's top in view space
        // is index * height - delta. With height 100, delta 250 and panel 400: row 2 spans -50 to
        // 50 and is shown, row 1 ends at -50 and is hidden, and row 7 starts at 450 and is hidden.
        float deltaScroll = curScroll - yScrollInit;
        float itemHeight = GetItemHeight();

        foreach (var item in mLstGoPool)
        {
            if (item.isAvail)
                continue;
            if (item.index != 0 && item.index != mLstData.Count - 1)
            {
                float yItem = item.index * itemHeight - deltaScroll;
                float yItemBottom = yItem + itemHeight;

                if (yItem > heightScroll || yItemBottom < 0)
                {
                    item.RecycleItem();
                }
            }
        }

        int itemIdx = 0;
        foreach (var data in mLstData)
        {
            float yItem = itemIdx * itemHeight - deltaScroll;
            float yItemBottom = yItem + itemHeight;



            if (yItem > heightScroll || yItemBottom < 0 || this.IsItemShow(itemIdx))
            {
                itemIdx++;
                continue;
            }
            // Reuses the first free pool entry, or loads the prefab and adds it under the scroll
            // view.
            GameObject go = GetGo(itemIdx);
            go.SetActive(true);
            go.transform.localPosition = new Vector2(GetItemX(), GetItemYPosition(itemIdx));
            SetItemData(go, data);
            itemIdx++;
        }
    }

    public List<T> getListData()
    {
        return mLstData;
    }

    void CheckToAddLastItem()
    {
        // On an empty list nothing happens. Otherwise the last row is placed at its final position
        // even when it lies outside the visible band.
        if (mLstData.Count == 0)
            return;

        int itemIdx = mLstData.Count - 1;
        bool isExist = false;
        foreach (var go in mLstGoPool)
        {
            if (go.index == itemIdx)
            {
                isExist = true;
            }
        }
        if (!isExist)
        {
            GameObject goItem = GetGo(itemIdx);
            goItem.SetActive(true);
            goItem.transform.localPosition = new Vector2(GetItemX(), GetItemYPosition(itemIdx));
            SetItemData(goItem, mLstData[itemIdx]);
        }
    }

    bool IsItemShow(int itemIdx)
    {
        foreach (var item in mLstGoPool)
        {
            if (!item.isAvail && item.index == itemIdx)
            {
                return true;
            }
        }
        return false;
    }

    GameObject GetGo(int itemIdx)
    {
        foreach (var item in mLstGoPool)
        {
            if (item.isAvail)
            {
                item.index = itemIdx;
                item.isAvail = false;
                return item.go;
            }
        }

        string name = GetPrefabName();

        Object resourcePb = Resources.Load(name, typeof(Object));
        GameObject goItem = NGUITools.AddChild(mScrollView.gameObject, (GameObject)resourcePb);

        PoolItem poolItem = new PoolItem();
        poolItem.isAvail = false;
        poolItem.index = itemIdx;
        poolItem.go = goItem;
        mLstGoPool.Add(poolItem);
        return goItem;
    }

    /* Public Region */
    public void SetListData(List<T> lst)
    {
        // Order matters here: reset the scroll first, replace the data, recycle every row, then
        // lay out the visible rows and the last row.
        ScrollToFirst();

        mLstData.Clear();
        mLstData.AddRange(lst);
        ResetPool();
        UpdateScroll(0, 0);

        this.CheckToAddLastItem();

    }

    public void AddListData(List<T> lst, bool scrollToLast)
    {
        mLstData.AddRange(lst);
        UpdateScroll(0, 0);
        CheckToAddLastItem();

        if (scrollToLast)
        {

        }
    }

    public void ResetPool()
    {
        foreach (var item in mLstGoPool)
        {
            item.RecycleItem();
        }
    }
}

public class PoolItem
{
    /// <summary>
    /// A free entry has isAvail true, index -1 and an inactive object.
    /// </summary>
    public bool isAvail;
    public GameObject go;
    public int index = -1;

    public void RecycleItem()
    {
        index = -1;
        isAvail = true;
        go.SetActive(false);
    }
}
