/*
 * Shows the sandbag album either as a grid of rows or as one sandbag's detail page, switching by
 * toggling two root objects. Init subscribes to the detail-view event, builds rows of up to three
 * ids from the sandbag table, then shows the grid. A row's event opens the detail page for the
 * sent id, and the left, right and list buttons step through ids or return to the grid.
 */
using UnityEngine;
using System.Collections.Generic;


public class AlbumSandbagUiCtrl : UiCtrl
{
	private enum AlbumSandbagType
	{
		List,
		DetailView,
	}

	public GameObject _listGo;
	public GameObject _detailViewGo;
	public GameObject _gridGo;

	public UITexture _sandbagTx;
	public UILabel _lvLb;
	public UILabel _nameLb;

	/// <summary>
	/// Defaults to List, so Init first shows the grid.
	/// </summary>
	private AlbumSandbagType _type;
	private int _viewSandbagId;
	

	public override void Init()
	{
		InitEventHandler();
		CreateSandbagList();

		UpdateUi();
	}

	void InitEventHandler()
	{
		LvEventMgr.HandleSandbagDetailViewEvent += HandleSandbagDetailViewEvent;
	}

	void OnDestroy()
	{
		LvEventMgr.HandleSandbagDetailViewEvent -= HandleSandbagDetailViewEvent;
	}

	public void HandleSandbagDetailViewEvent(System.EventArgs eventArgs)
	{
		_type = AlbumSandbagType.DetailView;
		// The cast requires the event to be raised with SandbagDetailViewEventArgs.
		_viewSandbagId = ((LvEventMgr.SandbagDetailViewEventArgs)eventArgs)._sandbagId;

		UpdateUi();
	}


	void UpdateUi()
	{
		if(_type == AlbumSandbagType.List)
		{
			NGUITools.SetActive(_listGo, true);
			NGUITools.SetActive(_detailViewGo, false);
		}
		else
		{
			// The labels are filled before the page is activated, so it does not appear showing
			// the previous sandbag.
			UpdateUiOfDetailView();

			NGUITools.SetActive(_listGo, false);
			NGUITools.SetActive(_detailViewGo, true);
		}
	}

	void UpdateUiOfDetailView()
	{
		var sandbagDbData = DbSingleton<SandbagDbMgr>.Instance.GetDbData(_viewSandbagId);

		_lvLb.text = CapDbMgr.GetCap("value_level", sandbagDbData.id);
		_nameLb.text = CapDbMgr.GetCap( sandbagDbData.nameCapId );

        TextureLoader.Load(_sandbagTx, sandbagDbData.path, SharderType.InvaildType, null, false);
    }

    public void OnClickListView()
	{
		_type = AlbumSandbagType.List;
		UpdateUi();
	}

	public void OnClickLeftView()
	{
		var newSandbagId = _viewSandbagId - 1;
		SandbagView(newSandbagId);
	}

	public void OnClickRightView()
	{
		var newSandbagId = _viewSandbagId + 1;
		SandbagView(newSandbagId);
	}

	private void SandbagView(int newSandbagId)
	{
		if(DbSingleton<SandbagDbMgr>.Instance.IsExistId(newSandbagId))
		{
			int nowSandbagId = ClCtrl.Instance.GetSandbagId();

			// Only ids up to the one ClCtrl returns can be viewed: with that id at 5 and 5 shown,
			// the right button asks for 6, and the page stays as it is.
			bool isChange = newSandbagId <= nowSandbagId ? true : false;
			if(isChange)
			{
				_viewSandbagId = newSandbagId;
				UpdateUiOfDetailView();
			}
		}
	}

	
	void CreateSandbagList()
	{
		var charDbDic = DbSingleton<SandbagDbMgr>.Instance.GetDbDataDic();

		List<int> idList = new List<int>();
		foreach(var id in charDbDic.Keys)
		{
			idList.Add(id);

			// Flushes a row at every third id; 7 ids give rows of 3 and 3, and the check below the
			// loop adds the last 1.
			if(idList.Count >= 3)
			{
				GameObject go = PrefabFunc.InstantiatePrefab(UiId.AlbumSandbagListUi, _gridGo);

				AlbumSandbagListUiCtrl listUi = go.GetComponent<AlbumSandbagListUiCtrl>();
				listUi.Init(idList);
				
				idList.Clear();
			}
		}

		if(idList.Count > 0)
		{
			GameObject go = PrefabFunc.InstantiatePrefab(UiId.AlbumSandbagListUi, _gridGo);

			AlbumSandbagListUiCtrl listUi = go.GetComponent<AlbumSandbagListUiCtrl>();
			listUi.Init(idList);		
		}
	}
}
