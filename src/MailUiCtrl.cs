/*
 * Builds the mail screen on Activate. It gets a mail list, instantiates one MailItemUiCtrl row per
 * mail under _itemRoot, and shows either the scroll view or the empty message.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailUiCtrl : UiCtrl 
{
	public GameObject _noneMsgRoot;
	public GameObject _itemRoot;
	public UIScrollView _uiScrollView;

	public override void Activate(IUiData uiData = null)
	{
		UpdateUi();			
	}

	void UpdateUi()
	{
		var mailList = GetMailList();
		// An empty list hides the scroll view and shows the no-mail message instead.
		if(mailList.Count > 0)
		{
			for(int i=0; i<mailList.Count; ++i)
			{
				GameObject go = PrefabFunc.InstantiatePrefab(UiId.MailItemUi, _itemRoot);
				MailItemUiCtrl itemUiCtrl = go.GetComponent<MailItemUiCtrl>();
				// Every row gets the same scroll view, so dragging any row moves the one list.
				itemUiCtrl.Init(mailList[i], _uiScrollView);
			}

			NGUITools.SetActive(_noneMsgRoot, false);
			NGUITools.SetActive(_uiScrollView.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(_noneMsgRoot, true);
			NGUITools.SetActive(_uiScrollView.gameObject, false);
		}
	}

	List<MailItem> GetMailList()
	{
		// Builds a new list of six fixed mails on each call, all dated now and unaccepted, so
		// accepted state does not carry over from an earlier call.
		List<MailItem> mailList = new List<MailItem>();


		MailItem mailItem = new MailItem();
		mailItem._rewardType = RewardType.Coin;
		mailItem._count = 1000;
		mailItem._msg = "하나가 쏩니다";
		mailItem._dateTime = System.DateTime.Now;
		mailItem._isAccept = false;

		MailItem mailItem2 = new MailItem();
		mailItem2._rewardType = RewardType.Cash;
		mailItem2._count = 10000;
		mailItem2._msg = "하나가 또 쏩니다";
		mailItem2._dateTime = System.DateTime.Now;
		mailItem2._isAccept = false;

		MailItem mailItem3 = new MailItem();
		mailItem3._rewardType = RewardType.Item_Box_1;
		mailItem3._count = 10000;
		mailItem3._msg = "하나가 계속 쏩니다";
		mailItem3._dateTime = System.DateTime.Now;
		mailItem3._isAccept = false;

		MailItem mailItem4 = new MailItem();
		mailItem4._rewardType = RewardType.Item_Box_2;
		mailItem4._count = 10000;
		mailItem4._msg = "하나가 죽을때까지 쏩니다";
		mailItem4._dateTime = System.DateTime.Now;
		mailItem4._isAccept = false;

		MailItem mailItem5 = new MailItem();
		mailItem5._rewardType = RewardType.Item_Box_3;
		mailItem5._count = 10000;
		mailItem5._msg = "하나가 죽어서도 쏩니다";
		mailItem5._dateTime = System.DateTime.Now;
		mailItem5._isAccept = false;

		MailItem mailItem6 = new MailItem();
		mailItem6._rewardType = RewardType.Char_Skin;
		// For the skin reward the count field carries a character id, here the configured initial
		// character.
		mailItem6._count = SettingMgr.Instance._settingData._dataInfo._initCharId;
		mailItem6._msg = "하나가 다음생에도 쏩니다";
		mailItem6._dateTime = System.DateTime.Now;
		mailItem6._isAccept = false;


		mailList.Add(mailItem);		
		mailList.Add(mailItem2);
		mailList.Add(mailItem3);
		mailList.Add(mailItem4);
		mailList.Add(mailItem5);
		mailList.Add(mailItem6);



		return mailList;
	}

	public void OnClickClose()
	{
		Destroy(this.gameObject);
	}

}
