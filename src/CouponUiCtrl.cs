/*
 * Redeems a typed coupon code through the coupon manager singleton and reports the outcome.
 * Rewards are granted and shown together in one popup, and failures become a toast.
 */
using UnityEngine;
using System.Collections.Generic;

public class CouponUiCtrl : UiCtrl 
{
	public UIInput _uiInput;

	public void OnClickOk()
	{	
		if( string.IsNullOrEmpty( _uiInput.value ) == true )
			return;
		
		// The callbacks are set before CouponCheck runs and are reassigned on every press.
		SA.Common.Pattern.Singleton<CouponManager>.Instance.OnReward = OnRewardAction;
		SA.Common.Pattern.Singleton<CouponManager>.Instance.OnFailed = OnFailAction; 
		SA.Common.Pattern.Singleton<CouponManager>.Instance.CouponCheck(_uiInput.value);
	}

	public void OnRewardAction(CouponServerData.Reward[] OnReward)
	{
		_uiInput.value = string.Empty;

		var extraRewards = new List<ExtraReward>();

		// Each reward's compIdx is cast to RewardType, and the result lists from all rewards are
		// merged so that one popup shows them all.
		for(int rewardCnt=0; rewardCnt<OnReward.Length; ++rewardCnt)
		{
			TakeRewardResult result = ClCtrl.Instance.TakeReward((RewardType)OnReward[rewardCnt].compIdx, OnReward[rewardCnt].compCnt);
			extraRewards.AddRange(result.rewardList);
		}

		PopUpMgr.Instance.SendToPopUp( PopUpId.RewardTakePopUp,  
			new RewardTakePopUpData( CapDbMgr.GetCap("coupon_reward_title"), extraRewards ) );
	}

	public void OnFailAction(string msg1, string msg2)
	{
		string errorStr = string.Empty;

		switch(msg1)
		{
			case "CUBU":
				errorStr = CapDbMgr.GetCap("coupon_error_msg_limit");
				break;

			case "CUA":
				errorStr = CapDbMgr.GetCap("coupon_error_msg_use");
				break;		

			case "CEA":
				errorStr = CapDbMgr.GetCap("coupon_error_msg_time_limit");
				break;

			case "IC":
				errorStr = CapDbMgr.GetCap("coupon_error_msg_none_num");
				break;

			case "N":
				errorStr = CapDbMgr.GetCap("network_error");
				break;

			// Unknown codes share the E branch and show the generic coupon error.
			default:
			case "E":
				errorStr = CapDbMgr.GetCap("coupon_error_msg_base");
				break;
		}

		PopUpMgr.Instance.SendToastMsg( errorStr, ToastStatus.Negative );
	}

	public void OnClickClose()
	{
		Destroy(gameObject);
	}
}
