// Stand-in for the NGUI add-on UIDraggablePanel2 (a list that fills its cells through a callback)
// and its UIListItem. Every item gets a cell made from the item prefab; nothing is scrolled.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIListItem
{
    public GameObject Target;
}

public class UIDraggablePanel2 : MonoBehaviour
{
    public GameObject ItemPrefab;
    public UIPanel mPanel;
    public float fTopY, fCenterPosOffset, CellHeight = 100f;
    public bool bBoundToCenter;
    readonly List<UIListItem> items = new List<UIListItem>();
    Action<UIListItem, int> fill;

    public int ItemCount { get { return items.Count; } }

    public void Init(int count, Action<UIListItem, int> callback)
    {
        fill = callback;
        for (int i = 0; i < count; i++)
        {
            UIListItem item = new UIListItem { Target = NGUITools.AddChild(gameObject, ItemPrefab) };
            items.Add(item);
            callback(item, i);
        }
    }

    public void RemoveAll()
    {
        foreach (UIListItem item in items) Destroy(item.Target);
        items.Clear();
    }

    public void ResetPosition() { }

    public void RefreshCells()
    {
        for (int i = 0; i < items.Count; i++) fill(items[i], i);
    }
}
