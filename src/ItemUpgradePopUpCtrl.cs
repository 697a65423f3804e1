/*
 * Offers an item upgrade priced from the item's database row and keeps the button state in step
 * with the player's coins. Activate caches the cost and subscribes to coin change events, which
 * OnDestroy removes again; each event reruns UpdateUi. The upgrade button checks coins itself and
 * hands the upgrade to the caller's callback before closing.
 */
using UnityEngine;

public class ItemUpgradePopUpCtrl : PopUpCtrl
{
    public UILabel _costLb;
    public WidgetSupport _btnWidget;

    ItemUpgradePopUpData _popUpData;
    int _cost;

    public override void Activate(PopUpData popUpData)
    {
        _popUpData = popUpData as ItemUpgradePopUpData;

        ItemDbData data = DbSingleton<ItemDbMgr>.Instance.GetDbData(_popUpData._itemId);
        _costLb.text = string.Format("{0:##,##0}", data.cost);
        _cost = data.cost;

        UpdateUi();
        LvEventMgr.HandleCoinChangeEvent += HandleCoinChangeEvent;
    }

    void OnDestroy()
    {
        LvEventMgr.HandleCoinChangeEvent -= HandleCoinChangeEvent;
    }

    public void HandleCoinChangeEvent(System.EventArgs eventArgs)
    {
        UpdateUi();
    }

    void UpdateUi()
    {
        bool isEnough = ClCtrl.Instance.GetCoin() >= _cost ? true : false;
        // Example: 900 coins against a cost of 1000 passes false.
        _btnWidget.Change(isEnough);
    }

    // Btn
    public void OnClickUpgrade()
    {
        long coin = ClCtrl.Instance.GetCoin();

        if (coin < _cost)
        {
            PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("not_enough_coin"), ToastStatus.Negative);
        }
        else
        {
            _popUpData._itemUpgradeCallBack(_popUpData._itemId);

            Destroy(gameObject);
        }
    }
}
