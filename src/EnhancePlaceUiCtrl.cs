/*
 * Lists one EnhancePlaceItemUiCtrl row per PlaceEnhanceType value, stacked 140 units apart going
 * down (row 0 at y 0, row 1 at y -140). It raises ClCtrl's popup-active flag in Init and clears it
 * in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnhancePlaceUiCtrl : EnhanceSubUiCtrl
{
	public GameObject _listRootGo;
	List<EnhancePlaceItemUiCtrl> _enhanceList = new List<EnhancePlaceItemUiCtrl>();

	public override void Init()
	{
		InitEventHandler();
		CreateEnhanceItem();
	}

	void InitEventHandler()
	{
		ClCtrl.Instance.UiPopUpActive(true);
	}

	void OnDestroy()
	{
		ClCtrl.Instance.UiPopUpActive(false);
	}

	void CreateEnhanceItem()
	{
		int i = 0;
		foreach(PlaceEnhanceType type in System.Enum.GetValues(typeof(PlaceEnhanceType)))
		{
			GameObject go = PrefabFunc.InstantiatePrefab(UiId.EnhancePlaceItemUi, _listRootGo);
			EnhancePlaceItemUiCtrl ctrl = go.GetComponent<EnhancePlaceItemUiCtrl>();
			EnhancePlaceItemUiData data = new EnhancePlaceItemUiData(type);

			go.transform.localPosition = new Vector3(0, (i++) * (-140) , 0);

			ctrl.Activate(data);
			_enhanceList.Add(ctrl);
		}
	}
}
