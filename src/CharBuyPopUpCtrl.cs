/*
 * Shows a confirmation popup for buying one character. Activate takes the character id and
 * callback from CharBuyPopUpData. UpdateUi reads the character's database row to fill the icon,
 * nick name, name and price, and caches the price. OnClickBuy compares the player's cash with that
 * cached price. On success it buys through ClCtrl, shows a toast, runs the caller's callback,
 * opens the reward popup and destroys itself; otherwise it only shows a shortage toast and stays
 * open.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharBuyPopUpCtrl : PopUpCtrl
{
    public UISprite _charIconSp;
    public UILabel _nickNameLb;
    public UILabel _nameLb;
    public UILabel _costLb;
    
    CharBuyPopUpData _popUpData;
    int _buyCost;
    
    public override void Activate(PopUpData popUpData)
    {
        _popUpData = popUpData as CharBuyPopUpData;
        UpdateUi();
    }
    
    void UpdateUi()
    {
        CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(_popUpData._charId);
        // Cached so OnClickBuy can check cash without reading the database again.
        _buyCost = charDbData.buyCost;
        _charIconSp.spriteName = ViewFunc.GetCharThumbSpName(_popUpData._charId, CharSkin.Base, true);
        _charIconSp.MakePixelPerfect();
        
        _nickNameLb.text = CapDbMgr.GetCap(charDbData.nickNameCapId);
        _nameLb.text = CapDbMgr.GetCap(charDbData.nameCapId);
        // Groups thousands: 12500 becomes "12,500" and 0 stays "0".
        _costLb.text = string.Format("{0:##,##0}", charDbData.buyCost);
    }
    
    // Btn
    public void OnClickClose()
    {
        PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("cancel_buy"), ToastStatus.Negative);
        
        Destroy(gameObject);
    }

    public void OnClickBuy()
    {
        if (ClCtrl.Instance.GetCash() >= _buyCost)
        {
            ClCtrl.Instance.BuyChar(_popUpData._charId, false);
            
            string toastMsg = CapDbMgr.GetCap("value_buy", _nameLb.text);
            PopUpMgr.Instance.SendToastMsg(toastMsg, ToastStatus.Positive);
            
            // The caller's callback runs after the purchase and before this popup opens the reward
            // popup and is destroyed.
            _popUpData._cb();
            
            List<ExtraReward> list = new List<ExtraReward>();
            list.Add(new ExtraReward { type = (int)RewardType.Char, value = _popUpData._charId, extraValue = 0 });
            string capId = CapDbMgr.GetCap("congratulation");
            PopUpMgr.Instance.SendToPopUp(PopUpId.RewardTakePopUp, new RewardTakePopUpData(capId, list));
            
            Destroy(gameObject);
        }
        else
        {
            PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("not_enough_cash"), ToastStatus.Negative);
        }
    }
}
