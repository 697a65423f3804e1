/*
 * Shows a generic purchase prompt whose name, description and price all come from
 * CommonBuyPopUpData. When the player's cash covers the price, OnClickBuy hands the purchase to
 * the caller's callback and closes; otherwise it shows a shortage toast and stays open.
 */
using UnityEngine;

public class CommonBuyPopUpCtrl : PopUpCtrl
{
    public UILabel _nameLb;
    public UILabel _descLb;
    public UILabel _cashLb;
    
    CommonBuyPopUpData _popUpData;
    
    public override void Activate(PopUpData popUpData = null)
    {
        _popUpData = popUpData as CommonBuyPopUpData;
        UpdateUi();
    }
    
    void UpdateUi()
    {
        _nameLb.text = _popUpData._name;
        _descLb.text = _popUpData._desc;
        _cashLb.text = _popUpData._cash.ToString();
    }
    
    // Btn
    public void OnClickBuy()
    {
        if (ClCtrl.Instance.GetCash() >= _popUpData._cash)
        {
            // This class spends no cash itself; it only calls the callback.
            _popUpData._buyCb();
            
            Destroy(gameObject);
        }
        else
        {
            PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("not_enough_cash"), ToastStatus.Negative);
        }
    }
    
    public void OnClickClose()
    {
        PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("cancel_buy"), ToastStatus.Negative);
        
        Destroy(gameObject);
    }
}
