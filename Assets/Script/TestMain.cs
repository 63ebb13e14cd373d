/*
 * Test driver for UIWarpContent. It fills a list with 50 randomly named items, initializes the
 * warp list with that count, and binds each row's label and Add/Sub buttons to the item at the
 * row's data index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TestMain : MonoBehaviour {
    private List<Item> listItem;
    private UIWarpContent warpContent;

    private void Start() {
        listItem = new List<Item>();
        for (int i = 0; i < 50; i++) {
            listItem.Add(new Item("测试:" + Random.Range(1, 1000)));
        }
        warpContent = gameObject.transform.GetComponentInChildren<UIWarpContent>();
        warpContent.onInitializeItem = onInitializeItem;
        warpContent.Init(listItem.Count);
    }

    private void onInitializeItem(GameObject go, int dataIndex) {
        Text text = go.transform.Find("Text").GetComponent<Text>();
        text.text = "i:" + dataIndex + "_N:" + listItem[dataIndex].Name();
        Button addBtn = go.transform.Find("Add").GetComponent<Button>();
        // A row object is filled again each time its index is set, so old listeners are removed
        // first; otherwise one click would fire once for every index the row has held.
        addBtn.onClick.RemoveAllListeners();
        addBtn.onClick.AddListener(() => {
            // Inserts after this row, so clicking row 3 adds at index 4, and the warp list is told
            // the same position so that data and rows stay aligned.
            listItem.Insert(dataIndex + 1, new Item("Insert" + Random.Range(1, 1000)));
            warpContent.AddItem(dataIndex + 1);
        });
        Button subBtn = go.transform.Find("Sub").GetComponent<Button>();
        subBtn.onClick.RemoveAllListeners();
        subBtn.onClick.AddListener(() => {
            listItem.RemoveAt(dataIndex);
            warpContent.DelItem(dataIndex);
        });
    }

    public class Item {
        string name;
        public Item(string name) {
            this.name = name;
        }
        public string Name() {
            return name;
        }
        public void destroy() {
            name = null;
        }
    }

}
