/*
 * Shows a long list through a fixed pool of recycled template nodes inside a ScrollRect. The pool
 * holds the visible grid plus two spare lines. Calls must run in order: Init, yielded as a
 * coroutine, resets the list and builds the pool once; CalcPanelSize sizes InnerPanel for the full
 * item count; Add fills pooled nodes in index order. Each scroll event runs UpdateObjects, which
 * moves nodes between the ends of _listNodes, places them at their new index and calls
 * onIndexChanged so the caller refills them. Horizontal scrolling sizes the panel but moves no
 * nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollableList : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every list; SetLastScrollPosition applies it to the vertical
    /// scrollbar, and nothing in this class writes it.
    /// </summary>
    public static float LastScrollBarValue = 1.0f;

    public enum Type
    {
        Vertical, Horizontal, 
    }

    [Header("Options")]
    public RectTransform Root;
    public RectTransform InnerPanel;
    public GameObjectPool TemplatePool;
    public Type ScrollType;
    public bool AlignCenter;

    /// <summary>
    /// The visible grid in rows and columns: data index i sits at column i % WidthCount and row i /
    /// WidthCount.
    /// </summary>
    public int HeightCount;
    public int WidthCount;
    public float MarginHeight;
    public float MarginWidth;

    [Header("Current State")]
    public int SnapCount;
    public int MaxSnapCount;
    /// <summary>
    /// The data index shown by the last node in _listNodes; MaxIndex is the total item count.
    /// </summary>
    public int LastIndex;
    public int MaxIndex;
    public float StartSize;
    /// <summary>
    /// The row pitch used to turn a scroll offset into a row count; StartSize is not read in this
    /// class.
    /// </summary>
    public float SnapSize;
    public float LastPosition;

    Action<int, GameObject> _onIndexChanged;
    RectTransform _templateRect;
    ScrollRect _scrollRect;
    /// <summary>
    /// Pooled nodes in display order; the first node holds the lowest data index shown.
    /// </summary>
    readonly List<GameObject> _listNodes = new List<GameObject>();

    void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();

        if(_scrollRect)
        {
            // Every scroll change runs the recycling.
            _scrollRect.onValueChanged.AddListener(OnScroll);
        }
    }

    public void SetOnValueChanged(UnityAction<float> onValueChanged)
    {
        if(_scrollRect.verticalScrollbar)
        {
            _scrollRect.verticalScrollbar.onValueChanged.AddListener(onValueChanged);
        }
    }

    public void RemoveOnValueChanged()
    {
        // Removes every listener on the scrollbar, not only the ones added through
        // SetOnValueChanged.
        _scrollRect.verticalScrollbar.onValueChanged.RemoveAllListeners();
    }

    /// <summary>
    /// Returns every node to the pool and scrolls back to the start, with (1, 1) putting the
    /// vertical view at its top. The scroll reset is skipped when Awake found no ScrollRect.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < _listNodes.Count; ++i)
        {
            TemplatePool.Return(_listNodes[i]);
        }

        _listNodes.Clear();

        if(_scrollRect != null)
        {
            _scrollRect.normalizedPosition = new Vector2(1f, 1f);
            InnerPanel.anchoredPosition = Vector2.zero;
            SnapCount = 0;
        }
    }

    /// <summary>
    /// Must finish before CalcPanelSize and Add, which read _templateRect and the pool size.
    /// </summary>
    public IEnumerator Init(Action<int, GameObject> onIndexChanged = null)
    {
        Reset();

        _onIndexChanged = onIndexChanged;

        if (_templateRect == null)
        {
            _templateRect = TemplatePool.OriginObject.GetComponent<RectTransform>();
        }

        if (!TemplatePool.IsInitialized)
        {
            // The pool holds the visible grid plus two spare lines along the scroll direction: 5
            // rows by 2 columns scrolling vertically reserve 10 + 2 * 2 = 14 nodes.
            TemplatePool.ReservedAmount = HeightCount * WidthCount;
            TemplatePool.ReservedAmount += ((ScrollType == Type.Vertical) ? WidthCount : HeightCount) * 2;
            TemplatePool.WillGrow = false;

            // Built only once; later Init calls reuse the pool because IsInitialized is already
            // true.
            yield return StartCoroutine(TemplatePool.InitAsync());

            // The template itself is hidden so that only the pooled copies show.
            TemplatePool.OriginObject.SetActive(false);
        }

        // The pool's nodes start out showing indices 0 to ReservedAmount - 1, so LastIndex is 13
        // in the example above.
        LastIndex = TemplatePool.ReservedAmount - 1;
    }

    public void SetLastScrollPosition()
    {
        if(_scrollRect && _scrollRect.verticalScrollbar)
        {
            _scrollRect.verticalScrollbar.value = LastScrollBarValue;
        }
    }

    /// <summary>
    /// Must run after Init. MaxSnapCount starts as the number of items that do not fit in the pool
    /// and is then converted into lines.
    /// </summary>
    public void CalcPanelSize(int count)
    {
        MaxIndex = count;
        MaxSnapCount = Math.Max(0, MaxIndex - TemplatePool.ReservedAmount);

        if(ScrollType == Type.Vertical)
        {
            // Rows are rounded up: 23 items in 2 columns give 12 rows.
            int line = MaxIndex / WidthCount;
            line += ((MaxIndex % WidthCount == 0) ? 0 : 1);

            // Each row takes the template height plus half a margin, with one more half margin at
            // the end: 12 rows 100 high with a margin of 20 give 12 * 110 + 10 = 1330.
            float height = line * (_templateRect.GetHeight() + MarginHeight / 2) + MarginHeight / 2;

            InnerPanel.SetHeight(height);

            if (AlignCenter)
            {
                float width = WidthCount * (_templateRect.GetWidth() + MarginWidth / 2) + MarginWidth / 2;
                InnerPanel.SetWidth(width);
            }

            StartSize = _templateRect.GetHeight() + MarginHeight;
            SnapSize = _templateRect.GetHeight() + MarginHeight / 2;
            LastPosition = InnerPanel.anchoredPosition.y;
            // Overflow items become rows, rounded up: 23 items with 14 nodes leave 9, which is 5
            // rows in 2 columns.
            MaxSnapCount = MaxSnapCount / WidthCount + (MaxSnapCount % WidthCount != 0 ? 1 : 0);
        }
        else if(ScrollType == Type.Horizontal)
        {
            int line = MaxIndex / HeightCount;
            line += ((MaxIndex % HeightCount == 0) ? 0 : 1);

            float width = line * (_templateRect.GetWidth() + MarginWidth / 2) + MarginWidth / 2;

            InnerPanel.SetWidth(width);
            StartSize = _templateRect.GetWidth() + MarginWidth;
            SnapSize = _templateRect.GetWidth() + MarginWidth / 2;
            LastPosition = InnerPanel.anchoredPosition.x;
            MaxSnapCount = MaxSnapCount / HeightCount + (MaxSnapCount % HeightCount != 0 ? 1 : 0);
        }

        MaxSnapCount = Math.Max(0, MaxSnapCount);
    }

    /// <summary>
    /// Each call takes the next pooled node, fills it through setData and places it at the next
    /// grid index, so items must be added in index order.
    /// </summary>
    public void Add<T>(T data, Action<T, GameObject> setData)
    {
        var newObj = TemplatePool.GetPooledObject();

        newObj.SetActive(true);
        setData(data, newObj);

        _listNodes.Add(newObj);
        AdjustPosition(_listNodes.Count - 1, newObj);
    }

    /// <summary>
    /// Places a node at the grid cell for its data index, branching on the node's horizontal
    /// anchor. With left anchors, a 100 by 50 template with pivot 0.5 and margins of 20, index 3 in
    /// 2 columns (column 1, row 1) lands at (100 * 1.5 + 10 * 2, -(50 * 1.5 + 10 * 2)) = (170,
    /// -95).
    /// </summary>
    void AdjustPosition(int index, GameObject node)
    {
        var x = index % WidthCount;
        var y = index / WidthCount;
        var rectTransform = node.GetComponent<RectTransform>();
        Vector3 pos = Vector3.zero;

        if (rectTransform.anchorMin.x < 0.5f)
        {
            if (rectTransform.anchorMax.x < 0.5f)
            {
                float xCnt = _templateRect.GetWidth() * (_templateRect.pivot.x + x) + MarginWidth * 0.5f * (x + 1);
                float yCnt = _templateRect.GetHeight() * (_templateRect.pivot.y + y) + MarginHeight * 0.5f * (y + 1);
                pos = new Vector3(xCnt, -yCnt, node.transform.localPosition.z);
            }
            else
            {
                // With anchors spanning the centre, x is pivot.x plus the column, with no width or
                // margin; y follows the same rows as above.
                var xCnt = _templateRect.pivot.x + x;
                float yCnt = _templateRect.GetHeight() * (_templateRect.pivot.y + y) + MarginHeight * 0.5f * (y + 1);
                pos = new Vector3(xCnt, -yCnt, node.transform.localPosition.z);
            }
        }
        else if(0.5f < rectTransform.anchorMin.x)
        {
            // With anchors right of centre, column 0 sits at x = -MarginWidth / 2. A node whose
            // anchorMin.x is exactly 0.5 matches neither branch and is placed at zero.
            float xCnt = _templateRect.GetWidth() * (x) + MarginWidth * 0.5f * (x - 1);
            float yCnt = _templateRect.GetHeight() * (_templateRect.pivot.y + y) + MarginHeight * 0.5f * (y + 1);
            pos = new Vector3(xCnt, -yCnt, node.transform.localPosition.z);
        }

        rectTransform.anchoredPosition = pos;
    }

    /// <summary>
    /// When scrolling down (content y rising), this turns the offset into a row count and, for each
    /// newly passed row, moves WidthCount nodes from the front of _listNodes to the back to show
    /// the next indices. Scrolling back up moves nodes from the back to the front.
    /// </summary>
    void UpdateObjects()
    {
        switch(ScrollType)
        {
            case Type.Vertical:
                var axis = InnerPanel.anchoredPosition.y;

                if (LastPosition < axis && LastIndex + 1 < MaxIndex)
                {
                    // Axis 250 with a SnapSize of 110 gives 2 rows, clamped to 0..MaxSnapCount;
                    // from SnapCount 0 that recycles 2 * WidthCount nodes.
                    int snapCount = (int)(axis / SnapSize);
                    snapCount = Math.Min(MaxSnapCount, snapCount);
                    snapCount = Math.Max(0, snapCount);

                    for (int i = 0; i < snapCount - SnapCount; ++i)
                    {
                        for (int j = 0; j < WidthCount; ++j)
                        {
                            ++LastIndex;

                            // Stops the row once the index passes the last item, so a short final
                            // row moves fewer nodes.
                            if (LastIndex == MaxIndex)
                            {
                                --LastIndex;
                                break;
                            }

                            var node = _listNodes[0];
                            _listNodes.RemoveAt(0);
                            _listNodes.Add(node);

                            AdjustPosition(LastIndex, node);
                            _onIndexChanged(LastIndex, node);
                        }
                    }

                    SnapCount = snapCount;
                    LastPosition = InnerPanel.anchoredPosition.y;
                }
                else if (axis < LastPosition && _listNodes.Count < LastIndex + 1)
                {
                    int snapCount = (int)(axis / SnapSize);
                    snapCount = Math.Min(MaxSnapCount, snapCount);
                    snapCount = Math.Max(0, snapCount);

                    for (int i = 0; i < SnapCount - snapCount; ++i)
                    {
                        for (int j = 0; j < WidthCount; ++j)
                        {
                            --LastIndex;

                            // Keeps LastIndex at least _listNodes.Count - 1, so the first node's
                            // index, LastIndex - lastNodeIndex, never goes below 0.
                            if (LastIndex + 1 < _listNodes.Count)
                            {
                                ++LastIndex;
                                break;
                            }

                            int lastNodeIndex = _listNodes.Count - 1;
                            var node = _listNodes[lastNodeIndex];
                            _listNodes.RemoveAt(lastNodeIndex);
                            _listNodes.Insert(0, node);

                            // The moved node now heads the list, and its index is LastIndex minus
                            // the number of nodes after it: LastIndex 20 with 14 nodes gives 7.
                            AdjustPosition(LastIndex - lastNodeIndex, node);
                            _onIndexChanged(LastIndex - lastNodeIndex, node);
                        }
                    }

                    SnapCount = snapCount;
                    LastPosition = InnerPanel.anchoredPosition.y;
                }

                break;

            case Type.Horizontal:
                break;
        }

        // Recorded after every call so the next scroll judges its direction from the latest
        // offset.
        LastPosition = InnerPanel.anchoredPosition.y;
    }

    void OnScroll(Vector2 value)
    {
        UpdateObjects();
    }
}
