/*
 * Shows one place upgrade row, either a sandbag level paid in coin or an auto-get level paid in
 * cash, and performs the level-up when tapped. UpdateUi reads the current level from ClCtrl and
 * the level tables and caches _cost and _isMaxLv. IsPossibleEnhance and the widget state depend on
 * that cache, so UpdateUi has to run first. Coin and cash change events only re-evaluate the
 * button state.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnhancePlaceItemUiCtrl : UiCtrl
{
	public WidgetSupport _widgetSupport;
	public GameObject _effectRoot;
	public UILabel _titleLb;
	public UILabel _descLb;
	public UILabel _costLb;
	public UILabel _increaseStatLb;
	public UISprite _costIconSp;
	public UISprite _btnSp;
	EnhancePlaceItemUiData _uiData;
	bool _isEnhancePossible;

	bool _isMaxLv;
	int _cost;

	List<FrameAnim> _effectList = new List<FrameAnim>();

	public override void Activate(IUiData uiData = null)
	{
		_uiData = uiData as EnhancePlaceItemUiData;
		UpdateUi();
		// Forced on activation: _isEnhancePossible starts false, so without forcing, a row that
		// cannot be afforded would never have its widget set.
		UpdateWidgetUi(true);
		InitEventHandler();
	}

	void InitEventHandler()
	{
		LvEventMgr.HandleCoinChangeEvent += HandleCoinChangeEvent;
		LvEventMgr.HandleCashChangeEvent += HandleCashChangeEvent;
	}

	void OnDestroy()
	{
		LvEventMgr.HandleCoinChangeEvent -= HandleCoinChangeEvent;
		LvEventMgr.HandleCashChangeEvent -= HandleCashChangeEvent;
	}

	public void HandleCoinChangeEvent(System.EventArgs eventArgs)
	{
		UpdateWidgetUi();
	}

	public void HandleCashChangeEvent(System.EventArgs eventArgs)
	{
		UpdateWidgetUi();
	}

	public void OnClickEnhance()
	{
		// The button effect plays on every tap, whether or not the enhancement can be paid for.
		FrameAnim fa = GetEffect();
		fa.Init(Vector3.zero);

		if (IsPossibleEnhance())
		{
			if(_uiData._enhanceType == PlaceEnhanceType.Sandbag)
			{
				// The resource is deducted before the level-up, and the cached cost and level are
				// then re-read by UpdateUi.
				ClCtrl.Instance.CoinChange(-_cost);
				ClCtrl.Instance.SandbagLvUp();
			}
			else if(_uiData._enhanceType == PlaceEnhanceType.AutoGet)
			{
				ClCtrl.Instance.CashChange(-_cost);
				ClCtrl.Instance.AutoGetLvUp();
			}


			UpdateUi();
			UpdateWidgetUi();
			SoundMgr.Instance.PlaySound("Enhance");
		}
	}

	bool IsPossibleEnhance()
	{
		long neededResource = 0;

		// Sandbag compares against coin; every other type compares against cash.
		if (_uiData._enhanceType == PlaceEnhanceType.Sandbag)
		{
			neededResource = ClCtrl.Instance.GetCoin();
		}
		else
		{
			neededResource = ClCtrl.Instance.GetCash();
		}

		if (neededResource >= _cost && !_isMaxLv)
		{
			return true;
		}

		return false;
	}

	void UpdateWidgetUi(bool isForce = false)
	{
		bool isEnhancePossible = IsPossibleEnhance();

		// Change is called only when the possibility flips, so repeated currency events do not
		// re-apply the same state.
		if (isEnhancePossible != _isEnhancePossible || isForce)
		{
			_widgetSupport.Change(isEnhancePossible);
			_isEnhancePossible = isEnhancePossible;
		}
	}

	void UpdateUi()
	{
		string titleStr = string.Empty;
		string descStr = string.Empty;
		string increaseStr = string.Empty;

		if(_uiData._enhanceType == PlaceEnhanceType.Sandbag)
		{
			// The sandbag title shows its id directly as the level, while the auto-get title shows
			// curLv + 1.
			int curLv = ClCtrl.Instance.GetSandbagId();
			SandbagDbData curDbData = DbSingleton<SandbagDbMgr>.Instance.GetDbData(curLv);

			_cost = curDbData.lvUpCost;
			_isMaxLv = DbSingleton<SandbagDbMgr>.Instance.IsMaxLv(curLv);

			titleStr = CapDbMgr.GetCap("enhance_item_title",
				  CapDbMgr.GetCap("enhance_name_sandbag"), curLv);
			descStr = CapDbMgr.GetCap("enhance_sandbag_desc",
				CapDbMgr.GetCap(curDbData.nameCapId));
			increaseStr = CapDbMgr.GetCap(
				DbSingleton<SandbagDbMgr>.Instance.GetNextLvData(curLv).nameCapId);
			// At max level the next-level text is replaced by the max-level caption.
			increaseStr = (!_isMaxLv) ?
				increaseStr : CapDbMgr.GetCap("enhance_max_level");

			_costIconSp.spriteName = "object_coin";
			_btnSp.spriteName = "popup_List_Btn00";
		}
		else if (_uiData._enhanceType == PlaceEnhanceType.AutoGet)
		{
			int curLv = ClCtrl.Instance.GetAutoGetLv();
			int autoGetId = SettingMgr.Instance._settingData._dataInfo._autoGetId;
			float autoGetTime = SettingMgr.Instance._settingData._battleInfo._autoGetTime;

			_cost = DbSingleton<LevelDbMgr>.Instance.GetCost(autoGetId, curLv);
			_isMaxLv = DbSingleton<LevelDbMgr>.Instance.IsMaxLv(autoGetId, curLv);

			titleStr = CapDbMgr.GetCap("enhance_item_title",
				 CapDbMgr.GetCap("enhance_name_autoget") , curLv + 1);
			descStr = CapDbMgr.GetCap("enhance_autoget_desc", 
				autoGetTime , DbSingleton<LevelDbMgr>.Instance.GetValue(autoGetId, curLv));
			increaseStr = CapDbMgr.GetCap("value_name_plus", 
				CapDbMgr.GetCap("value_percent" , DbSingleton<LevelDbMgr>.Instance.GetNextLvIncreaseValue(autoGetId, curLv)));
			increaseStr = (!_isMaxLv) ?
				increaseStr : CapDbMgr.GetCap("enhance_max_level");

			_costIconSp.spriteName = "object_diamond";
			_btnSp.spriteName = "popup_Btn_buy";
		}

		_titleLb.text = titleStr;
		_descLb.text = descStr;
		// A cost of zero or below shows as a plain "0".
		_costLb.text = (_cost > 0) ?
			string.Format("{0:##,##0}", _cost) : "0";
		_increaseStatLb.text = increaseStr;
	}

	/// <summary>
	/// Effects are pooled: an inactive FrameAnim is reused, and a new one is instantiated only when
	/// all are playing.
	/// </summary>
	FrameAnim GetEffect()
	{
		for (int i = 0; i < _effectList.Count; ++i)
		{
			if(_effectList[i].IsActive() == false)
			{
				return _effectList[i];
			}
		}

		FrameAnim fa = PrefabFunc.InstantiatePrefab(SfxId.BtnEffect, _effectRoot).GetComponent<FrameAnim>();
		_effectList.Add(fa);

		return fa;
	}
}

/// <summary>
/// Immutable carrier of the place enhancement a row shows.
/// </summary>
public class EnhancePlaceItemUiData : IUiData
{
	public EnhancePlaceItemUiData(PlaceEnhanceType enhanceType)
	{
		_enhanceType = enhanceType;
	}

	public PlaceEnhanceType _enhanceType { get; private set; }
}
