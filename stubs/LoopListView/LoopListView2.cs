// Stand-in for the scroll-list view LoopListView2: a non-recycling list that creates every item at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuaroRio
{
    // An inspector entry: the prefab is found by its GameObject name.
    [Serializable]
    public class ItemPrefabConfData
    {
        public GameObject mItemPrefab;
    }

    public class LoopListView2 : MonoBehaviour
    {
        public List<ItemPrefabConfData> mItemPrefabDataList = new List<ItemPrefabConfData>();
        // Where the items are created (the scroll view's content); this object's transform when unset.
        public Transform mContainerTrans;

        private readonly List<LoopListViewItem2> items = new List<LoopListViewItem2>();

        public int ShownItemCount
        {
            get { return items.Count; }
        }

        public LoopListViewItem2 GetShownItemByIndex(int index)
        {
            return index >= 0 && index < items.Count ? items[index] : null;
        }

        // Drops the items of an earlier call, then asks for each index in turn; a null item ends the list.
        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex)
        {
            foreach (LoopListViewItem2 old in items)
            {
                if (old != null)
                {
                    Destroy(old.gameObject);
                }
            }
            items.Clear();
            for (int i = 0; i < itemTotalCount; ++i)
            {
                LoopListViewItem2 item = onGetItemByIndex(this, i);
                if (item == null)
                {
                    break;
                }
                items.Add(item);
            }
        }

        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            ItemPrefabConfData data = mItemPrefabDataList.Find(d => d.mItemPrefab != null && d.mItemPrefab.name == itemPrefabName);
            if (data == null)
            {
                Debug.LogError("LoopListView2: no item prefab named " + itemPrefabName);
                return null;
            }
            GameObject go = Instantiate(data.mItemPrefab);
            go.transform.SetParent(mContainerTrans != null ? mContainerTrans : transform, false);
            go.SetActive(true);
            LoopListViewItem2 item = go.GetComponent<LoopListViewItem2>();
            return item != null ? item : go.AddComponent<LoopListViewItem2>();
        }

        // Every item exists and nothing scrolls, so the target is always in view.
        public void SetSnapTargetItemIndex(int itemIndex)
        {
        }
    }
}
