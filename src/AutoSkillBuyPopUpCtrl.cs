/*
 * Shows a purchase popup for an automatic skill. The player's choice, paying cash or viewing, is
 * reported through the callback held in the AutoSkillBuyPopUpData that Activate receives.
 */
using UnityEngine;

public class AutoSkillBuyPopUpCtrl : PopUpCtrl
{
	public UISprite _iconSp;
	public UILabel _descLb;
	public UILabel _cashLb;
	
	private AutoSkillBuyPopUpData _popUpData;

	public override void Activate(PopUpData popUpData = null)
	{
		_popUpData = popUpData as AutoSkillBuyPopUpData;
		
		UpdateUi();
	}

	private void UpdateUi()
	{
		// AutoPunch uses caption 2 and every other skill type shares caption 3; either caption
		// gets the duration as its format argument.
		string descCapId = _popUpData._type == ActSkillType.AutoPunch ? "auto_skill_buy_desc_2" : "auto_skill_buy_desc_3";
		_iconSp.spriteName = ViewFunc.GetActSkillSpriteName(_popUpData._type);
		_descLb.text = CapDbMgr.GetCap(descCapId, _popUpData._time);
		_cashLb.text = string.Format("{0:##,##0}", _popUpData._cost);
	}
	
	public void OnClickBuy()
	{
		// A cost equal to the cash held is accepted. Only a larger cost shows the toast, and then
		// cash and the callback are left untouched.
		if (_popUpData._cost > ClCtrl.Instance.GetCash())
			PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("not_enough_cash"), ToastStatus.Negative);
		else
		{
			// Cash is deducted before the callback is told the purchase was made with cash.
			ClCtrl.Instance.CashChange(-_popUpData._cost);
			_popUpData._buyCb(SkillBuyCallBackResult.Cash);
			OnClickExitBase();
		}
	}

	public void OnClickView()
	{
		_popUpData._buyCb(SkillBuyCallBackResult.View);
		OnClickExitBase();
	}
}
