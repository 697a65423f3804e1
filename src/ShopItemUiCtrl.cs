/*
 * Draws one shop entry as either a banner or a list row, and runs its purchase. Init stores the
 * table row, draws it and subscribes to events, and OnDestroy removes them under the same
 * conditions. Jewel items confirm in a popup and spend cash at once, money items start a store
 * purchase whose success event grants later, and offerwall types open ad walls. A grant records
 * the buy, hands out each reward and broadcasts a buy event that makes each entry recheck whether
 * it can still be bought.
 */
using UnityEngine;
using SA.Common.Pattern;

[System.Serializable]
public class ShopItemBanner
{
	public GameObject _rootGo;
	public UISprite _backSp;
	public UILabel _nameLb;
	public UILabel _descLb;
	public UILabel _costLb;

	public WidgetSupport _buyBtnWidget;
}

[System.Serializable]
public class ShopItemList
{
	public Color _mainColor;
	public Color _recommendColor;
	public Color _freePayColor;

	public GameObject _rootGo;
	public UISprite _btnBackSp;
	public UISprite _backSp;

	public UISprite _iconSp;	
	public UILabel _nameLb;
	public UILabel _descLb;

	public WidgetSupport _buyBtnWidget;

	public GameObject _iconLbGo;
	public UILabel _iconCostLb;
	public UILabel _costLb;
}

public class ShopItemUiCtrl : MonoBehaviour 
{
	public UIDragScrollView _scrollView;
	public ShopItemBanner _bannerUi;
	public ShopItemList _listUi;

	ShopDbData _shopDbData;
	int _idx;

	public void Init(ShopDbData shopDbData, int idx, UIScrollView scrollView)
	{
		_idx = idx;
		_shopDbData = shopDbData;
        _scrollView.scrollView = scrollView;

        UpdateUi();
		InitEventHandler();
	}

	void InitEventHandler()
	{
		// Only jewel-priced entries track cash, because their button is enabled by comparing cash
		// with cost; OnDestroy repeats this test to unsubscribe.
		if(_shopDbData.PayType == ShopPayType.Jewel)
		{
			LvEventMgr.HandleCashChangeEvent += HandleCashChangeEvent;
		}

		LvEventMgr.HandleShopItemBuyEvent += HandleShopItemBuyEvent;
		BecomeInappManager.PurchaseSucceedEvent += OnPurchaseSucceed;
	}

	void OnDestroy()
	{
		if(_shopDbData.PayType == ShopPayType.Jewel)
		{
			LvEventMgr.HandleCashChangeEvent -= HandleCashChangeEvent;
		}

		LvEventMgr.HandleShopItemBuyEvent -= HandleShopItemBuyEvent;
		BecomeInappManager.PurchaseSucceedEvent -= OnPurchaseSucceed;
	}

	/// <summary>
	/// A paid store purchase grants the item whose product it is.
	/// </summary>
	void OnPurchaseSucceed(BecomeInappManager.Product product)
	{
		// Every initialized entry hears each purchase, so the product id match keeps the grant to
		// the right entry.
		if(product.productId == _shopDbData.productId)
		{
			RewardProcess();
		}
	}

	public void HandleCashChangeEvent(System.EventArgs eventArgs)
	{
		UpdateUi();
	}

	public void HandleShopItemBuyEvent(System.EventArgs eventArgs)
	{
		if(!ClCtrl.Instance.IsPossibleBuyShopItem(_shopDbData.id))
		{
			// This handler only turns the buttons off, never back on.
			_listUi._buyBtnWidget.Change(false);
		    _bannerUi._buyBtnWidget.Change(false);
		}
	}

	public void OnClickBuy()
	{
		if(_shopDbData.PayType == ShopPayType.Jewel)
		{
			// PayProcess runs only from the confirm popup's callback.
			PopUpMgr.Instance.SendToPopUp( PopUpId.ItemBoxBuyPopUp, 
				new ItemBoxBuyPopUpData(_shopDbData, ()=>
				{		
					PayProcess();
				})
			);
		}
		else
		{
			PayProcess();
		}
	}

	void RewardProcess()
	{
		ClCtrl.Instance.ShopBuy(_shopDbData.id);

		// Account-limited items switch their buy buttons off straight after the buy.
		if(_shopDbData.BuyType == ShopBuyType.Accont)
		{
			_listUi._buyBtnWidget.Change(false);
		    _bannerUi._buyBtnWidget.Change(false);
		}

		for(int i=0; i<_shopDbData.reward.Length; ++i)
		{
			ShopReward reward = _shopDbData.reward[i];
			var rewardResult = ClCtrl.Instance.TakeReward(reward.Type, reward.value);

            // Each reward entry gets its own message: an item list wins, then a reward list, else
            // a purchase toast. Three rewards give three messages.
            if (rewardResult.takeItemList.Count > 0)
            {
                PopUpMgr.Instance.SendToPopUp(PopUpId.ItemBoxBuyResultPopUp,              
                    new ItemBoxBuyResultPopUpData (rewardResult.takeItemList) );
            }
			else if(rewardResult.rewardList.Count > 0)
			{
				PopUpMgr.Instance.SendToPopUp(PopUpId.RewardTakePopUp,
					new RewardTakePopUpData( CapDbMgr.GetCap("congratulation"), rewardResult.rewardList ) );
			}
			else
			{
				PopUpMgr.Instance.SendToastMsg( CapDbMgr.GetCap("value_buy", CapDbMgr.GetCap(_shopDbData.nameCapId)), ToastStatus.Positive );
			}
		}

		if(_shopDbData.ViewType == ShopViewType.Banner)
		{
			// Banner purchases count toward the CharBuy tutorial condition.
			ClCtrl.Instance.CheckTutorial(TutorialConditionType.CharBuy);
		}

		// Sent after ShopBuy, so each entry's IsPossibleBuyShopItem check sees this purchase.
		LvEventMgr.SendShopItemBuyEvent();

		// 결제 타입
		if(_shopDbData.PayType == ShopPayType.Money)
		{
			// Money purchases save user info to the server, and jewel purchases report a retention
			// event with the item id.
			Singleton<NetworkMgr>.Instance.SaveUserInfo();
		}
		else if(_shopDbData.PayType == ShopPayType.Jewel)
		{
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("ShopBuyDia", _shopDbData.id.ToString());
		}
	}

	void UpdateUi()
	{
		// 상품 Ui (배너 형태)
		if(_shopDbData.ViewType == ShopViewType.Banner)
		{
			_bannerUi._backSp.spriteName = _shopDbData.spName;
			_bannerUi._nameLb.text = CapDbMgr.GetCap(_shopDbData.nameCapId);
			_bannerUi._descLb.text = CapDbMgr.GetCap(_shopDbData.descCapId);
			_bannerUi._costLb.text = CapDbMgr.GetCap("shop_cost", GetCostByLang()); 

			NGUITools.SetActive(_bannerUi._rootGo, true);
			NGUITools.SetActive(_listUi._rootGo, false);
		}
		// 상품 Ui (리스트 형테)
		else
		{
			_listUi._iconSp.spriteName = _shopDbData.spName;							
			// Recommended rows get their own colour; rows that pay neither jewels nor money
			// override it below with the free colour.
			_listUi._backSp.color = _shopDbData.ViewType == ShopViewType.RecommendListView ? _listUi._recommendColor : _listUi._mainColor;

			if(_shopDbData.Category == ShopCategory.Event)
			{
				_listUi._nameLb.text = CapDbMgr.GetCap(_shopDbData.nameCapId, _idx); 
			}
			else
			{
				_listUi._nameLb.text = CapDbMgr.GetCap(_shopDbData.nameCapId);
			}

			_listUi._descLb.text = CapDbMgr.GetCap(_shopDbData.descCapId);
			_listUi._iconSp.MakePixelPerfect();

			if(_shopDbData.PayType == ShopPayType.Jewel)
			{
				// For example, cash 1,000 against cost 1,500 turns the button off;
				// HandleCashChangeEvent redraws when cash changes.
				bool isPossible = ClCtrl.Instance.GetCash() >= _shopDbData.cost ? true : false;
				_listUi._buyBtnWidget.Change(isPossible);

				// The format groups digits, so 1500 shows as 1,500.
				_listUi._iconCostLb.text = string.Format("{0:##,##0}", _shopDbData.cost);
				_listUi._btnBackSp.spriteName = "popup_Btn_buy";

				NGUITools.SetActive(_listUi._iconLbGo, true);
				NGUITools.SetActive(_listUi._costLb.gameObject, false);
			}
			else if(_shopDbData.PayType == ShopPayType.Money)
			{
				_listUi._costLb.text = CapDbMgr.GetCap("shop_cost", GetCostByLang()); 
				_listUi._btnBackSp.spriteName = "popup_Btn_buy2";

				NGUITools.SetActive(_listUi._iconLbGo, false);
				NGUITools.SetActive(_listUi._costLb.gameObject, true);
			}
            else
            {
                _listUi._costLb.text = CapDbMgr.GetCap("move");
                _listUi._backSp.color = _listUi._freePayColor;
                _listUi._btnBackSp.spriteName = "popup_Btn_buy";

                NGUITools.SetActive(_listUi._iconLbGo, false);
                NGUITools.SetActive(_listUi._costLb.gameObject, true);
            }

            NGUITools.SetActive(_bannerUi._rootGo, false);
			NGUITools.SetActive(_listUi._rootGo, true);
		}
	}

	void PayProcess()
	{
		switch(_shopDbData.PayType)
		{
			case ShopPayType.Money:
			Singleton<BecomeInappManager>.Instance.InappPurchase(_shopDbData.productId);			
			break;

			case ShopPayType.Jewel:
			// Cash is checked again because it may have changed since the row was drawn, and it is
			// deducted before the grant.
			if(ClCtrl.Instance.GetCash() < _shopDbData.cost)
			{
				PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("not_enough_cash"), ToastStatus.Negative);
			}
			else
			{
				ClCtrl.Instance.CashChange(-_shopDbData.cost);		
				RewardProcess();
			}
			break;

			case ShopPayType.Offerwall1:
			BecomeOfferwallAds.Instance.ShowOfferwall1();
			break;

			case ShopPayType.Offerwall2:
			BecomeOfferwallAds.Instance.ShowOfferwall2();
			break;

			case ShopPayType.Offerwall3:
			BecomeOfferwallAds.Instance.ShowOfferwall3();
			break;

			case ShopPayType.Offerwall4:
			BecomeOfferwallAds.Instance.ShowOfferwall4();
			break;

			case ShopPayType.View:
			// View entries have no payment action and only log an error.
			Debug.LogError("ShopPayType.View Is Nothing!!");
			break;
		}
	}

	string GetCostByLang()
	{
        // The default price is cost divided by 100 with up to two decimals: 499 gives 4.99, and
        // 1000 gives 10.
        string costStr = string.Format("{0:##,##0.##}", (_shopDbData.cost/100f));

        // Japanese, Korean and Traditional Chinese use their own whole-number price fields, so a
        // costKr of 5500 gives 5,500.
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
		    costStr = string.Format("{0:##,##0}", _shopDbData.costJp); 
		}
		else if(Application.systemLanguage == SystemLanguage.Korean)
		{
			costStr = string.Format("{0:##,##0}", _shopDbData.costKr);
		}
		else if(Application.systemLanguage == SystemLanguage.ChineseTraditional)
		{
			costStr = string.Format("{0:##,##0}", _shopDbData.costTw);
		}

		return costStr; 
	}

}
