/*
 * Shows the login reward amount from LoginRewardPopUpData. CoinChange is called with the reward
 * only when the confirm button is pressed. Confirm also shows a toast with the formatted amount,
 * reports Pass to the caller and closes the popup.
 */
using Spine;
using UnityEngine;

public class LoginRewardPopUpCtrl : PopUpCtrl
{
    public UILabel _titleLb;
    public UILabel _descLb;
    public UILabel _rewardCoinLb;
    
    LoginRewardPopUpData _popUpData;
    
    public override void Activate(PopUpData popUpData = null)
    {
        _popUpData = popUpData as LoginRewardPopUpData;
        UpdateUi();
    }
    
    void UpdateUi()
    {
        string strCoin = string.Format("{0:##,##0}", _popUpData._rewardCoin);
        string titleCap = CapDbMgr.GetCap("login_reward_title");
        string desc = CapDbMgr.GetCap("login_reward_msg");
        
        _titleLb.text = titleCap;
        _descLb.text = desc;
        _rewardCoinLb.text = strCoin;
    }

    // Btn
    public void OnClickConfirm()
    {
        // Formatted the same way as the label, so 1500 becomes "1,500".
        string strCoin = string.Format("{0:##,##0}", _popUpData._rewardCoin);
        ClCtrl.Instance.CoinChange(_popUpData._rewardCoin);
        PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("take_coin_msg", strCoin), ToastStatus.Positive);

        _popUpData._resultCb(BaseCallBackResult.Pass);

        OnClickExitBase();
    }
}
