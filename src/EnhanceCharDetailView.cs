/*
 * Holds the detail-panel widgets for an owned character: skin selectors, ownership marks, and
 * equip and buy buttons. The preview controller, selected skin index and enhance item list are
 * runtime-only and not serialized.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnhanceCharDetailView
{
	public GameObject _rootGo;
	public GameObject _meshRootGo;
	public GameObject _listRootGo;
	public UISprite[] _skinSelectBackSp;
	public GameObject[] _skinHasGo;
	public UILabel _skinTake1Lb;
	public UILabel _skinTake2Lb;
	public WidgetSupport _selectBtnWidget;
	public GameObject _selectBtn;
	public GameObject _skinBuyBtn;
	public UILabel _skinCostLb;
	public UIScrollView _uiScrollView;
	[System.NonSerialized]
	public CharUiCtrl _charUiCtrl;
	[System.NonSerialized]
	public int _skinSelectIdx;
	[System.NonSerialized]
	public List<EnhanceCharItemUiCtrl> _enhanceList;
}
