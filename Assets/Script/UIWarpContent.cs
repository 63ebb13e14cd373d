using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of items made from goItemPrefab under content, one per data index, laid out in rows of
/// maxPerLine cells. onInitializeItem fills an item from its data index whenever it gets one.
/// </summary>
public class UIWarpContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int dataIndex);

    public RectTransform content;
    /// <summary>
    /// The item template; it stays hidden.
    /// </summary>
    public GameObject goItemPrefab;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 1;

    public OnInitializeItem onInitializeItem;
    public OnInitializeItem onItemChange;

    private readonly List<UIWarpContentItem> items = new List<UIWarpContentItem>();

    public void Init(int dataCount)
    {
        goItemPrefab.SetActive(false);
        while (items.Count > dataCount)
        {
            Destroy(items[items.Count - 1].gameObject);
            items.RemoveAt(items.Count - 1);
        }
        while (items.Count < dataCount)
        {
            GameObject go = Instantiate(goItemPrefab, content);
            go.SetActive(true);
            UIWarpContentItem item = go.GetComponent<UIWarpContentItem>();
            if (item == null)
            {
                item = go.AddComponent<UIWarpContentItem>();
            }
            item.WarpContent = this;
            items.Add(item);
        }
        int lines = (dataCount + maxPerLine - 1) / maxPerLine;
        content.sizeDelta = new Vector2(content.sizeDelta.x, lines * cellHeight);
        for (int i = 0; i < items.Count; i++)
        {
            items[i].Index = i;
        }
    }

    /// <summary>
    /// A data item was inserted at index; the items from there on show their new data.
    /// </summary>
    public void AddItem(int index)
    {
        Init(items.Count + 1);
    }

    /// <summary>
    /// The data item at index was removed.
    /// </summary>
    public void DelItem(int index)
    {
        Init(items.Count - 1);
    }

    public Vector3 getLocalPositionByIndex(int index)
    {
        return new Vector3(cellWidth * (index % maxPerLine), -cellHeight * (index / maxPerLine), 0f);
    }
}
