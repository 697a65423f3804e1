/*
 * Instantiates one sandbag view per id, 210 units apart, adding new views on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlbumSandbagListUiCtrl : MonoBehaviour
{
    public GameObject _itemRoot;

    public void Init(List<int> itemList)
    {
        for (int i = 0; i < itemList.Count; ++i)
        {
            var itemUi = PrefabFunc.InstantiatePrefab(UiId.AlbumSandbagItemUi, _itemRoot);
            itemUi.transform.localPosition = new Vector3(210 * i, 0.0f, 0.0f);

            var ctrl = itemUi.GetComponent<AlbumSandbagItemUiCtrl>();
            ctrl.Init(itemList[i]);
        }
    }
}
