/*
 * Shows one equipment row of the PvP enhance list: either the row's item slots or, when the row
 * has no items, an inventory size-up offer. Slot controls are pooled in _itemList, reused across
 * activations, and each carries the shared upgrade callback. The size-up path prices the next
 * inventory level for _selectParts from the level table. It then opens a buy popup whose
 * confirmation calls the owner's callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnhancePvPListItemUiCtrl : UiCtrl
{
	public GameObject _invenUpGo;
	public GameObject _effectRoot;
	public GameObject _itemRoot;
	public UILabel _invenDescLb;
	public WidgetSupport _invenUpWidget;
	public float _paddingPosX;
	EnhancePvPListItemUiData _uiData;
	List<FrameAnim> _effectList = new List<FrameAnim>();
	List<EnhancePvPItemUiCtrl> _itemList = new List<EnhancePvPItemUiCtrl>();

	public override void Activate(IUiData uiData = null)
	{
		_uiData = uiData as EnhancePvPListItemUiData;

		// An empty item list switches the row to the size-up offer instead of slots.
		if(_uiData._itemList.Count > 0)
		{
			CreatePvPItem();
		}
		else
		{
			UpdateUiOfInvenBtn();
		}
	}

	void CreatePvPItem()
	{
		for (int i = 0; i < _uiData._itemList.Count; ++i)
		{
			EnhancePvPItemUiCtrl ctrl = null;
			EnhancePvPItemUiData data = new EnhancePvPItemUiData(_uiData._itemList[i] , _uiData._isOverInven , _uiData._itemUpgradeCallBack);

			// Slots are created only when the pool is smaller than the list, and each is placed at
			// _paddingPosX * i along x; with padding 100 and 3 items they sit at 0, 100 and 200,
			// and a pool of 5 from an earlier call has slots 3 and 4 hidden below.
			if (_itemList.Count <= i)
			{
				GameObject listItemGo = PrefabFunc.InstantiatePrefab(UiId.EnhancePvPItemUi, _itemRoot);
				ctrl = listItemGo.GetComponent<EnhancePvPItemUiCtrl>();
				_itemList.Add(ctrl);
			}
			else
			{
				ctrl = _itemList[i];
			}

			ctrl.Activate(data);
			ctrl.transform.localPosition = 
				new Vector3(_paddingPosX * i, 0);
			NGUITools.SetActive(ctrl.gameObject, true);
		}

		for(int i = _uiData._itemList.Count; i < _itemList.Count; ++i)
		{
			NGUITools.SetActive(_itemList[i].gameObject, false);
		}

		NGUITools.SetActive(_itemRoot, true);
		NGUITools.SetActive(_invenUpGo, false);
	}

	void UpdateUiOfInvenBtn()
	{
		int lvId = SettingMgr.Instance._settingData._dataInfo._invenSizeLvId;
		int curLv = ClCtrl.Instance.GetInvenSizeLv(_uiData._selectParts);
		int cost = DbSingleton<LevelDbMgr>.Instance.GetCost(lvId, curLv);
		int increaseValue = DbSingleton<LevelDbMgr>.Instance.GetNextLvIncreaseValue(lvId, curLv);

		_invenDescLb.text = CapDbMgr.GetCap("inven_size_up_desc", cost, increaseValue);

		// The widget shows whether current cash covers the next level's cost.
		_invenUpWidget.Change(IsPossibleInvenSizeUp());

		NGUITools.SetActive(_invenUpGo, true);
		NGUITools.SetActive(_itemRoot, false);
	}

	bool IsPossibleInvenSizeUp()
	{
		int lvId = SettingMgr.Instance._settingData._dataInfo._invenSizeLvId;
		int curLv = ClCtrl.Instance.GetInvenSizeLv(_uiData._selectParts);
		int cost = DbSingleton<LevelDbMgr>.Instance.GetCost(lvId, curLv);
		long cash = ClCtrl.Instance.GetCash();

		// Cash exactly equal to the cost counts as enough.
		if(cash < cost)
		{
			return false;
		}

		return true;
	}

	public void OnClickInvenSizeUp()
	{
		FrameAnim fa = GetEffect();
		fa.Init(Vector3.zero);
		// The effect plays on every tap; the popup opens only when cash covers the cost, and the
		// level and cost are re-read at tap time.
		if(IsPossibleInvenSizeUp())
		{
			int lvId = SettingMgr.Instance._settingData._dataInfo._invenSizeLvId;
			int curLv = ClCtrl.Instance.GetInvenSizeLv(_uiData._selectParts);
			int cost = DbSingleton<LevelDbMgr>.Instance.GetCost(lvId, curLv);

			PopUpMgr.Instance.SendToPopUp(PopUpId.CommonBuyPopUp,
				new CommonBuyPopUpData(cost
				, CapDbMgr.GetCap("inven_upgrade_title")
				, CapDbMgr.GetCap("inven_upgrade_desc")
				, () =>
				{
					// On confirmation a positive toast is shown before the owner's size-up
					// callback runs.
					PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("inven_upgrade_msg"), ToastStatus.Positive);
					_uiData._invenSizeUpCallBack();
				}));
		}
	}

	/// <summary>
	/// Effects are pooled: an inactive FrameAnim is reused, and a new one is instantiated only when
	/// all are playing.
	/// </summary>
	FrameAnim GetEffect()
	{
		for (int i = 0; i < _effectList.Count; ++i)
		{
			if (_effectList[i].IsActive() == false)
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
/// Immutable row data; the two callbacks are passed through to the slots and to the size-up popup.
/// </summary>
public class EnhancePvPListItemUiData : IUiData
{
	public EnhancePvPListItemUiData(ItemParts selectParts, List<int> itemList, bool isOverInven, InvenSizeUpCallBack invenSizeUpCallBack, ItemUpgradeCallBack itemUpgradeCallBack)
	{
		_selectParts = selectParts;
		_itemList = itemList;
		_isOverInven = isOverInven;
		_invenSizeUpCallBack = invenSizeUpCallBack;
		_itemUpgradeCallBack = itemUpgradeCallBack;
	}

	public ItemParts _selectParts { get; private set; }
    public List<int> _itemList { get; private set; }
    public bool _isOverInven { get; private set; }
    public InvenSizeUpCallBack _invenSizeUpCallBack { get; private set; }
	public ItemUpgradeCallBack _itemUpgradeCallBack { get; private set; }
}
