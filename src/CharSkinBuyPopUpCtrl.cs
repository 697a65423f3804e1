/*
 * Shows a confirmation popup for buying one skin of a character, with the same flow as the plain
 * character purchase but priced and drawn per skin. Activate stores CharSkinBuyPopUpData, and
 * UpdateUi caches the skin's cost from CharDbMgr, which OnClickBuy later checks against the
 * player's cash. A successful buy goes through ClCtrl.BuySkin, then a toast, the caller's
 * callback, a reward popup carrying the skin, and self-destruction. A shortage only shows a toast.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharSkinBuyPopUpCtrl : PopUpCtrl
{
    public UISprite _charIconSp;
    public UILabel _nickNameLb;
    public UILabel _nameLb;
    public UILabel _costLb;
    
    CharSkinBuyPopUpData _popUpData;
    int _buyCost;

    public override void Activate(PopUpData popUpData)
    {
        _popUpData = popUpData as CharSkinBuyPopUpData;
        UpdateUi();
    }
    
    void UpdateUi()
    {
        CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(_popUpData._charId);
        _buyCost = DbSingleton<CharDbMgr>.Instance.GetSkinCost(_popUpData._charId, _popUpData._buySkin);
        
        _charIconSp.spriteName = ViewFunc.GetCharThumbSpName(_popUpData._charId, _popUpData._buySkin, true);
        _charIconSp.MakePixelPerfect();
        
        _nickNameLb.text = CapDbMgr.GetCap(charDbData.nickNameCapId);
        // The name label combines the character's localized name with the skin as an integer, and
        // OnClickBuy reuses this text in its success toast.
        _nameLb.text = CapDbMgr.GetCap("skin_buy_desc",
                                       CapDbMgr.GetCap(charDbData.nameCapId),
                                       (int)_popUpData._buySkin);
                                       
        _costLb.text = string.Format("{0:##,##0}", DbSingleton<CharDbMgr>.Instance.GetSkinCost(_popUpData._charId, _popUpData._buySkin));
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
            ClCtrl.Instance.BuySkin(_popUpData._charId, _popUpData._buySkin, false);
            
            string toastMsg = CapDbMgr.GetCap("value_buy", _nameLb.text);
            PopUpMgr.Instance.SendToastMsg(toastMsg, ToastStatus.Positive);
            
            _popUpData._cb();
            
            List<ExtraReward> list = new List<ExtraReward>();
            // Unlike the plain character purchase, which passes 0, extraValue carries the bought
            // skin as an integer.
            list.Add(new ExtraReward { type = (int)RewardType.Char, value = _popUpData._charId, extraValue = (int)_popUpData._buySkin });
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
