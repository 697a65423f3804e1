/*
 * Draws one equipment slot and passes its upgrade tap to the owner's callback along with the
 * slot's item id.
 */
using UnityEngine;

public class EnhancePvPItemUiCtrl : UiCtrl
{
	public GameObject _upgradeGo;
	public UISprite _backSp;
	public UISprite _iconSp;
	EnhancePvPItemUiData _uiData;

	public override void Activate(IUiData uiData = null)
	{
		_uiData = uiData as EnhancePvPItemUiData;
		UpdateUi();
	}

	void UpdateUi()
	{
		// An id above 0 means the slot holds an item; an empty slot always gets "iconslot00", and
		// an occupied one gets "iconslot01" when _isOverInven is set and "iconslot02" otherwise.
		bool isExist = (_uiData._itemId > 0) ? true : false;
		string backSpName = _uiData._isOverInven ? "iconslot01" : "iconslot02";
		backSpName = isExist ? backSpName : "iconslot00";

		_backSp.spriteName = backSpName;
		_iconSp.spriteName = isExist ?
			DbSingleton<ItemDbMgr>.Instance.GetDbData(_uiData._itemId).spName : string.Empty;
		NGUITools.SetActive(_iconSp.gameObject, isExist);
		// The upgrade marker follows ClCtrl's check, even for an empty slot's id.
		NGUITools.SetActive(_upgradeGo, ClCtrl.Instance.IsPossibleUpgradeItem(_uiData._itemId));
	}

	public void OnClickUpgradeBtn()
	{
		_uiData._itemUpgradeCallBack(_uiData._itemId);
	}
}

/// <summary>
/// Immutable per-slot data built by EnhancePvPListItemUiCtrl.
/// </summary>
public class EnhancePvPItemUiData : IUiData
{
	public EnhancePvPItemUiData(int itemId, bool isOverInven, ItemUpgradeCallBack itemUpgradeCallBack)
	{
		_itemId = itemId;
		_isOverInven = isOverInven;
		_itemUpgradeCallBack = itemUpgradeCallBack;
	}

	public int _itemId { get; private set; }
	public bool _isOverInven { get; private set; }
	public ItemUpgradeCallBack _itemUpgradeCallBack { get; private set; }
}
