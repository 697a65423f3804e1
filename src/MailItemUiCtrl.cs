/*
 * Draws one row of the mail list with a mail's reward, message and date. Its accept button grants
 * the reward and marks the mail accepted. MailItem holds the per-mail data that the row reads and
 * changes.
 */
using UnityEngine;

public class MailItemUiCtrl : MonoBehaviour 
{
	public UIDragScrollView _scrollView;
	
	public UISprite _iconSp;
	public UILabel _nameLb;
	public UILabel _msgLb;	
	public UILabel _dateLb;
	public UILabel _acceptLb;

	public WidgetSupport _acceptWidget;

	MailItem _mailItem;

	public void Init(MailItem mailItem, UIScrollView scrollView)
	{
		_mailItem = mailItem;
		// Links the row's drag handler to the list's scroll view, so dragging a row scrolls the
		// whole list.
		_scrollView.scrollView = scrollView;

		UpdateUi();
	}

	void UpdateUi()
	{
		_iconSp.spriteName = ViewFunc.GetRewardSpName(_mailItem._rewardType);
		_nameLb.text = ViewFunc.GetRewardName(_mailItem._rewardType, _mailItem._count);
		_msgLb.text = _mailItem._msg;		
		_dateLb.text = _mailItem._dateTime.ToString();
		_acceptLb.text = !_mailItem._isAccept ?  CapDbMgr.GetCap("accept") : CapDbMgr.GetCap("accept_complete");

		_acceptWidget.Change(!_mailItem._isAccept);
	}
	public void OnClickAccept()
	{
		ClCtrl.Instance.TakeReward(_mailItem._rewardType, _mailItem._count);		
		SoundMgr.Instance.PlaySound("TakeReward");				
		PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("mail_take_msg"), ToastStatus.Positive);

		// Set after the grant; UpdateUi then switches the label to accept_complete and turns the
		// button widget off.
		_mailItem._isAccept = true;

		UpdateUi();		
	}
}

public class MailItem
{
	public int _id;
	public RewardType _rewardType;
	public int _count;
	public string _msg;
	public System.DateTime _dateTime;
	public bool _isAccept;
}
