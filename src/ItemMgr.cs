/*
 * Manages the item inventory. The item list and the per-part size levels are loaded from SaveMgr
 * at construction, and each change saves the affected object again. Items are counted stacks keyed
 * by id, sorted by descending id at load and whenever a new entry is added, and each item's part
 * comes from the item table. The first item of a part in that order counts as the equipped one. An
 * upgrade merges two copies into one copy of the next grade. A part's capacity comes from a level
 * table read at that part's size level.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemMgr
{
	//******************
	// Variables
	//******************
	private InvenItem _invenItem = new InvenItem();
	private InvenSize _invenSize = new InvenSize();
	private ItemParts _itemTap;

	//******************
	// Constructor
	//******************
	public ItemMgr()
	{
		_invenItem = SaveMgr.LoadInvenItem();
		_invenSize = SaveMgr.LoadInvenSize();
		InvenSort();
	}

	//******************
	// Function
	//******************
	public InvenItem GetInvenItem()
	{
		return _invenItem;
	}

	public void SetInvenItem(InvenItem invenItem)
	{
		_invenItem = invenItem;
		SaveMgr.SaveInvenItem(_invenItem);
	}

	public InvenSize GetInvenSize()
	{
		return _invenSize;
	}

	public void SetInvenSize(InvenSize invenSize)
	{
		_invenSize = invenSize;
		SaveMgr.SaveInvenSize(_invenSize);
	}

	//******************
	// Inven
	//******************

	public int GetEquipItemId(ItemParts parts)
	{
		// Relies on the descending-id sort: it returns the highest-id item of the part, or -1 when
		// the part has none.
		List<Item> itemList = GetItemListByParts(parts);
		return (itemList.Count > 0) ? itemList[0].id : -1;
	}

	public List<Item> GetItemListByParts(ItemParts parts)
	{
		List<Item> list = new List<Item>();
		for(int itemCnt = 0; itemCnt < _invenItem._itemList.Count; ++itemCnt)
		{
			// Ids of 0 or below are skipped without a table lookup.
			if(_invenItem._itemList[itemCnt].id > 0)
			{
				ItemDbData itemDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(_invenItem._itemList[itemCnt].id);
				if (itemDbData.Parts == parts)
				{
					list.Add(_invenItem._itemList[itemCnt]);
				}
			}
		}

		return list;
	}

	/// <summary>
	/// Compares the summed stack counts of the part against its capacity, so three stacks of 2 fill
	/// a capacity of 6 and further adds are refused.
	/// </summary>
	public bool IsPossibleAddItem(ItemParts parts)
	{
		List<Item> partsItemList = GetItemListByParts(parts);

		int totalItemCount = 0;
		for(int itemCnt = 0; itemCnt < partsItemList.Count; ++itemCnt)
		{
			totalItemCount += partsItemList[itemCnt].count;
		}

		if (totalItemCount < GetInvenSize(parts))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Negative ids are ignored. An unknown id gets a new stack of 1 and a re-sort, while a known
	/// id only grows its count. Capacity is not checked here. The inventory tab switches to the
	/// item's part before the list is saved and the change event is sent.
	/// </summary>
	public void AddItem(int itemId)
	{
		if (itemId < 0) { return; }

		int itemIdx = GetItemIdx(itemId);

		if(itemIdx < 0)
		{
			Item item = new Item();
			item.id = itemId;
			item.count = 1;

			_invenItem._itemList.Add(item);
			InvenSort();
		}
		else
		{
			_invenItem._itemList[itemIdx].count++;
		}

		ItemDbData itemDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(itemId);
		_itemTap = itemDbData.Parts;
		SaveMgr.SaveInvenItem(_invenItem);
		LvEventMgr.SendItemStatusChangeEvent(null);
	}

	/// <summary>
	/// An item needs a positive nextGradeId to upgrade. Heart items pass without a second copy or
	/// even being owned; other parts need at least two copies in their stack.
	/// </summary>
	public bool IsPossibleUpgradeItem(int itemId)
	{
		if (itemId < 0) { return false; }

		ItemDbData itemDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(itemId);
		if (itemDbData.nextGradeId <= 0)
		{
			return false;
		}

		if (itemDbData.Parts == ItemParts.Heart)
		{
			//심장부위의 경우 2단계부터 업그레이드 단계를 거치지 않고 바로 적용된다.
			return true;
		}

		for(int i = 0; i < _invenItem._itemList.Count; ++i)
		{
			if (_invenItem._itemList[i].id == itemId)
			{
				if(_invenItem._itemList[i].count >= 2)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Removes two copies and drops the stack when its count reaches 0 or below; a Heart stack of 1
	/// goes to -1 and is dropped the same way. It then adds one copy of the next grade and charges
	/// the current grade's coin cost. The next grade's index is looked up after the removal,
	/// because RemoveAt shifts later indices. The id must be in the list, since a missing id gives
	/// index -1.
	/// </summary>
	public void UpgradeItem(int itemId)
	{
		ItemDbData itemDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(itemId);
		int itemIdx = GetItemIdx(itemId);

		_invenItem._itemList[itemIdx].count -= 2;
		if(_invenItem._itemList[itemIdx].count <= 0)
		{
			_invenItem._itemList.RemoveAt(itemIdx);
		}

		int nextItemIdx = GetItemIdx(itemDbData.nextGradeId);
		if(nextItemIdx < 0)
		{
			Item item = new Item();
			item.id = itemDbData.nextGradeId;
			item.count = 1;

			_invenItem._itemList.Add(item);
		}
		else
		{
			_invenItem._itemList[nextItemIdx].count++;
		}
		InvenSort();

		ClCtrl.Instance.CoinChange(-itemDbData.cost);

		SaveMgr.SaveInvenItem(_invenItem);
		LvEventMgr.SendItemStatusChangeEvent(null);
	}

	/// <summary>
	/// The cost is read at the current level before the level is raised, and it is paid in cash;
	/// the level table used is the one named in the settings data.
	/// </summary>
	public void InvenSizeLvUp(ItemParts itemParts)
	{
		int invenLvId = SettingMgr.Instance._settingData._dataInfo._invenSizeLvId;
		int cost = DbSingleton<LevelDbMgr>.Instance.GetCost(invenLvId, _invenSize.GetInvenSizeLv(itemParts));

		_invenSize.InvenSizeLvUp(itemParts);
		ClCtrl.Instance.CashChange(-cost);

		SaveMgr.SaveInvenSize(_invenSize);
	}

	/// <summary>
	/// A part's capacity is the level table's value at that part's size level.
	/// </summary>
	public int GetInvenSize(ItemParts itemParts)
	{
		int invenLvId = SettingMgr.Instance._settingData._dataInfo._invenSizeLvId;
		int invenSize = DbSingleton<LevelDbMgr>.Instance.GetValue(invenLvId, _invenSize.GetInvenSizeLv(itemParts));
		return invenSize;
	}

	public int GetInvenSizeLv(ItemParts itemParts)
	{
		return _invenSize.GetInvenSizeLv(itemParts);
	}

	//******************
	// View Func
	//******************
	public void SetItemTap(ItemParts itemtap)
	{
		_itemTap = itemtap;
	}

	public ItemParts GetItemTap()
	{
		return _itemTap;
	}

	//******************
	// Util Func
	//******************
	private int GetItemIdx(int itemId)
	{
		for (int itemCnt = 0; itemCnt < _invenItem._itemList.Count; ++itemCnt)
		{
			if (_invenItem._itemList[itemCnt].id == itemId)
			{
				return itemCnt;
			}
		}

		return -1;
	}

	/// <summary>
	/// Sorts by descending id, so higher ids come first; GetEquipItemId depends on this order.
	/// </summary>
	private void InvenSort()
	{
		_invenItem._itemList.Sort((left, right) =>
		{
			return right.id.CompareTo(left.id);
		});
	}
}
