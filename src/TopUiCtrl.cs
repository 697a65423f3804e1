using UnityEngine;

/// <summary>
/// The bar over every screen: coin and cash as they change, hidden while a battle runs, and the
/// way into the settings.
/// </summary>
public class TopUiCtrl : UiCtrl
{
    public UILabel _coinLb;
    public UILabel _cashLb;

    public override void Init()
    {
        LvEventMgr.HandleCoinChangeEvent += HandleCoinChangeEvent;
        LvEventMgr.HandleCashChangeEvent += HandleCashChangeEvent;
        LvEventMgr.HandleTopUiActiveEvent += HandleTopUiActiveEvent;
    }

    public override void Activate(IUiData uiData = null)
    {
        HandleCoinChangeEvent(null);
        HandleCashChangeEvent(null);
    }

    void OnDestroy()
    {
        LvEventMgr.HandleCoinChangeEvent -= HandleCoinChangeEvent;
        LvEventMgr.HandleCashChangeEvent -= HandleCashChangeEvent;
        LvEventMgr.HandleTopUiActiveEvent -= HandleTopUiActiveEvent;
    }

    void HandleCoinChangeEvent(System.EventArgs eventArgs)
    {
        _coinLb.text = ClCtrl.Instance.GetCoin().ToString();
    }

    void HandleCashChangeEvent(System.EventArgs eventArgs)
    {
        _cashLb.text = ClCtrl.Instance.GetCash().ToString();
    }

    void HandleTopUiActiveEvent(System.EventArgs eventArgs)
    {
        LvEventMgr.TopUiActiveEventArgs args = eventArgs as LvEventMgr.TopUiActiveEventArgs;
        SetActive(args._isActive);
    }

    public void OnClickSetting()
    {
        GameObject settingUiGo = PrefabFunc.InstantiatePrefab(UiId.SettingUi, transform.parent.gameObject);
        settingUiGo.GetComponent<SettingUiCtrl>().Activate();
    }
}
