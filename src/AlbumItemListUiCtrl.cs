/*
 * Lays out one row of album item views, creating them on demand and reusing existing ones by
 * position on later calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlbumItemListUiCtrl : MonoBehaviour
{
    public GameObject _itemRoot;
    
    List<AlbumItemItemUiCtrl> saveItemList = new List<AlbumItemItemUiCtrl>();

    public void Init(List<int> itemList)
    {
        for(int i = 0; i < itemList.Count; ++i)
        {
            if (saveItemList.Count > i)
            {
                saveItemList[i].Init(itemList[i]);
            }
            else
            {
                var itemUi = PrefabFunc.InstantiatePrefab(UiId.AlbumItemItemUi, _itemRoot);
                // New views are spaced 210 units apart along x, so index 2 sits at x = 420; reused
                // views keep their earlier position.
                itemUi.transform.localPosition = new Vector3(210 * i, 0.0f, 0.0f);

                var ctrl = itemUi.GetComponent<AlbumItemItemUiCtrl>();
                ctrl.Init(itemList[i]);
                saveItemList.Add(ctrl);
            }
        }
    }
}
