/*
 * Shows the item album with one tab per item part. The tapped tab's array index is cast to
 * ItemParts. That part's items are laid out in rows of three, each row an AlbumItemListUiCtrl.
 * Rows are created on demand and reused by index across tab changes. After a switch, the scroll
 * view springs back to the position it had at Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlbumItemUiCtrl : UiCtrl
{
	public UISprite[] _selectBackSp;
    public GameObject _uIScrollView;
    public GameObject _listRootGo;
	
    List<AlbumItemListUiCtrl> _albumListUi = new List<AlbumItemListUiCtrl>();

	ItemParts _nowSelectTap;
    Vector3 _scrollViewPos;

    public override void Init()
    {
        InitValues();
        UpdateUi();
        UpdateUiOfListItem();
    }

    void InitValues()
    {
        // The start position is saved before anything moves the scroll view, for ListItemIdxReset.
        _scrollViewPos = _uIScrollView.transform.localPosition;
        _nowSelectTap = ItemParts.Gloves;
    }

	void UpdateUi()
	{
		for (int i = 0; i < _selectBackSp.Length; ++i)
		{
			// Tab sprites match ItemParts by array position, so their order must follow the enum.
			bool isSelect = (i == (int)_nowSelectTap);
			string spName = !isSelect ? "popup_Btn_1st00" : "popup_Btn_1st01";

			_selectBackSp[i].spriteName = spName;
		}
	}

    void UpdateUiOfListItem()
    {
        List<ItemDbData> dbList = DbSingleton<ItemDbMgr>.Instance.GetDbDataByParts(_nowSelectTap);
        List<int> itemList = new List<int>();
        int idx = 0;

        // Ids are flushed into a row every three. For example, 7 items give rows of 3 and 3, then
        // a final row of 1. With 6 items the final Init receives an empty list. Existing rows at
        // each index are reused.
        for (int i = 0; i < dbList.Count; ++i)
        {
            itemList.Add(dbList[i].id);

            if(itemList.Count >= 3)
            {
                if(_albumListUi .Count > idx)
                {
                    _albumListUi[idx].Init(itemList);
                }
                else
                {
                    var ctrl = PrefabFunc.InstantiatePrefab(UiId.AlbumItemListUi, _listRootGo).GetComponent<AlbumItemListUiCtrl>();
                    ctrl.Init(itemList);
                    _albumListUi.Add(ctrl);
                }
                // Cleared only after the row's Init has used it, so one list serves every row.
                itemList.Clear();
                ++idx;
            }
        }
        if(_albumListUi.Count > idx)
        {
            _albumListUi[idx].Init(itemList);
        }
        else
        {
            var ctrl = PrefabFunc.InstantiatePrefab(UiId.AlbumItemListUi, _listRootGo).GetComponent<AlbumItemListUiCtrl>();
            ctrl.Init(itemList);
            _albumListUi.Add(ctrl);
        }
    }

    void ListItemIdxReset()
    {
        // Springs back only when a SpringPanel is present, to the saved position at strength 8.
        if (_uIScrollView.GetComponent<SpringPanel>() != null)
        {
            GameObject go = _uIScrollView.GetComponent<SpringPanel>().gameObject;
            if (go != null)
            {
                SpringPanel.Begin(go, _scrollViewPos, 8.0f);
            }
        }
    }

    public void OnClickTap(UISprite backSp)
    {
        ItemParts tap = GetTapByBackSp(backSp);

        if(_nowSelectTap != tap)
        {
            _nowSelectTap = tap;
            UpdateUi();
            UpdateUiOfListItem();
            ListItemIdxReset();
        }
    }

    ItemParts GetTapByBackSp(UISprite backSp)
	{
		for (int i = 0; i < _selectBackSp.Length; ++i)
		{
			if (_selectBackSp[i] == backSp)
            {
                return (ItemParts)i;
			}
		}
		// A sprite not in _selectBackSp falls back to the Gloves tab.
		return ItemParts.Gloves;
	}
}
