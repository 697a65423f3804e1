using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop, opened over the battle or challenge screen with Activate(ShopUiData): a tab per
/// ShopTap, each listing the ShopDb rows of the ShopCategory of the same index.
/// </summary>
public class ShopUiCtrl : UiCtrl
{
    const string SelectTapBackSpName = "popup_Btn_2nd01";
    const string UnSelectTapBackSpName = "popup_Btn_2nd00";

    public UISprite[] _tapBackSp;
    public GameObject _listRootGo;
    public UIScrollView _uiScrollView;
    public float _itemPaddingY;

    List<ShopItemUiCtrl> _itemList = new List<ShopItemUiCtrl>();
    bool _isHandedOver;

    public override void Activate(IUiData uiData = null)
    {
        LvEventMgr.HandleMoveEnhanceUiEvent += HandleMoveEnhanceUiEvent;
        ClCtrl.Instance.UiPopUpActive(true);

        UpdateUiOfTap((uiData as ShopUiData)._tap);
    }

    void OnDestroy()
    {
        LvEventMgr.HandleMoveEnhanceUiEvent -= HandleMoveEnhanceUiEvent;
        // After a hand-over the item screen holds the popup flag, and it stays set.
        if (!_isHandedOver)
        {
            ClCtrl.Instance.UiPopUpActive(false);
        }
    }

    /// <summary>
    /// After a box is bought, its result popup moves on to the item screen, which replaces the shop.
    /// </summary>
    void HandleMoveEnhanceUiEvent(System.EventArgs eventArgs)
    {
        GameObject enhancePvPUiGo = PrefabFunc.InstantiatePrefab(UiId.EnhancePvPUi, transform.parent.gameObject);
        enhancePvPUiGo.GetComponent<EnhanceSubUiCtrl>().Init();
        _isHandedOver = true;
        Destroy(gameObject);
    }

    public void OnClickTap(UISprite backSp)
    {
        UpdateUiOfTap((ShopTap)System.Array.IndexOf(_tapBackSp, backSp));
    }

    public void OnClickClose()
    {
        Destroy(gameObject);
    }

    void UpdateUiOfTap(ShopTap tap)
    {
        for (int i = 0; i < _tapBackSp.Length; i++)
        {
            _tapBackSp[i].spriteName = (i == (int)tap) ? SelectTapBackSpName : UnSelectTapBackSpName;
        }

        for (int i = 0; i < _itemList.Count; i++)
        {
            Destroy(_itemList[i].gameObject);
        }
        _itemList.Clear();

        // Event rows are named by their place in the list, counted from 1.
        List<ShopDbData> dbList = DbSingleton<ShopDbMgr>.Instance.GetDbListByCategory((ShopCategory)tap);
        for (int i = 0; i < dbList.Count; i++)
        {
            GameObject itemGo = PrefabFunc.InstantiatePrefab(UiId.ShopItemUi, _listRootGo);
            itemGo.transform.localPosition = new Vector3(0, -_itemPaddingY * i, 0);
            ShopItemUiCtrl itemCtrl = itemGo.GetComponent<ShopItemUiCtrl>();
            itemCtrl.Init(dbList[i], i + 1, _uiScrollView);
            _itemList.Add(itemCtrl);
        }
    }
}
