/*
 * Hosts the three album tabs, creating each sub-screen on Activate and showing only the selected
 * one while swapping the tab button sprites. A tab click maps its sprite back to a tab and redraws
 * only when the tab changes.
 */
using UnityEngine;

public class AlbumUiCtrl : UiCtrl 
{
	private enum AlbumTap
	{
		Char,
		Item,
		Sandbag,
	}


	public UISprite[] _selectBackSp;
	AlbumTap _nowSelectTap;
	/// <summary>
	/// Indexed by tab value and sized Sandbag+1, so it has three slots.
	/// </summary>
	GameObject[] _subUiList = new GameObject[(int)AlbumTap.Sandbag+1];


	public override void Activate(IUiData uiData = null)
	{
		_nowSelectTap = AlbumTap.Char;

		CreateSubUi();
		UpdateUi();
	}

	void UpdateUi()
	{
		for(int i=0; i<_selectBackSp.Length; ++i)
		{
			// The same index picks both the sprite and the sub-screen, so _selectBackSp must be
			// ordered like the AlbumTap values.
			bool isSelect = i == (int)_nowSelectTap ? true : false;

			_selectBackSp[i].spriteName = !isSelect ? "popup_Btn_1st00" : "popup_Btn_1st01";
			NGUITools.SetActive(_subUiList[i], isSelect);
		}
	}

	void CreateSubUi()
	{
		GameObject go = PrefabFunc.InstantiatePrefab(UiId.AlbumCharUi, gameObject);
		go.GetComponent<UiCtrl>().Init();
		_subUiList[(int)AlbumTap.Char] = go;

		go = PrefabFunc.InstantiatePrefab(UiId.AlbumItemUi, gameObject);
		go.GetComponent<UiCtrl>().Init();
		_subUiList[(int)AlbumTap.Item] = go;

		go = PrefabFunc.InstantiatePrefab(UiId.AlbumSandbagUi, gameObject);
		go.GetComponent<UiCtrl>().Init();
		_subUiList[(int)AlbumTap.Sandbag] = go;
	}

	public void OnClickTap(UISprite backSp)
	{
		AlbumTap albumTap = GetAlbumTapByBackSp(backSp);
		if(_nowSelectTap != albumTap)
		{
			_nowSelectTap = albumTap;
			UpdateUi();
		}		
	}

	public void OnClickExit()
	{
		Destroy(gameObject);
	}


 	AlbumTap GetAlbumTapByBackSp(UISprite backSp)
	{
		for(int i=0; i<_selectBackSp.Length; ++i)
		{
			if(_selectBackSp[i] == backSp)
			{
				return (AlbumTap)i;
			}
		}

		// A sprite that is not in the array falls back to the character tab.
		return AlbumTap.Char;
	}
}
