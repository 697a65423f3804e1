/*
 * Loads ShopDb product rows keyed by id, with category, pay, view and buy types, per-region costs,
 * captions, store product id and rewards. Category listings filter Event rows by the
 * BecomeAdPlugin singleton's isUseBecomeAd result and by system language. Product id lookups scan
 * every row and log an error when none matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopReward
{
	public int type;
	public int value;

	public RewardType Type
	{
		get { return (RewardType)type; }
	}
}

public class ShopDbData
{
	public int id;
	public int category; // 현금, 인게임 프리미엄, 이벤트, 광고
	public int payType;
	public int viewType; // 고정 배치, 슬라이드 배치
	public int buyType;  // 구입 타입
	public int buyCount; // 구입 가능 횟수
	public int cost;	// global
	public int costKr; //kr
	public int costJp; //jp
	public int costTw; //tw
	public string nameCapId;
	public string descCapId;
	public string spName;
	public string productId;
	public ShopReward[] reward;

	public ShopCategory Category
	{
		get { return (ShopCategory)category; }
	}

	public ShopPayType PayType
	{
		get { return (ShopPayType)payType; }
	}

	public ShopViewType ViewType
	{
		get { return (ShopViewType)viewType; }
	}

	public ShopBuyType BuyType
	{
		get { return (ShopBuyType)buyType; }
	}
}

public class ShopDbMgr : DbSingleton<ShopDbMgr>
{
	private Dictionary<int, ShopDbData> _dbDataDic = new Dictionary<int, ShopDbData>();

	override protected void SetDbId()
	{
		_dbId = DbId.ShopDb;
	}

	public override void Init()
	{
		base.Init();
		string path = ResourcesPath.GetDbPath(_dbId);
		List<ShopDbData> jsonInfoList = new List<ShopDbData>();
		RbJsonLoader<ShopDbData>.Load(path, jsonInfoList, false);
		for (int i = 0; i < jsonInfoList.Count; i++)
		{
			ShopDbData jsonInfo = jsonInfoList[i];
			_dbDataDic.Add(jsonInfo.id, jsonInfo);
		}
	}

	public ShopDbData GetDbData(int id)
	{
		// An unknown id returns null without logging.
		if (!_dbDataDic.ContainsKey(id))
			return null;
		
		ShopDbData result = _dbDataDic[id];
		return result;
	}

	public Dictionary<int, ShopDbData> GetDbDataDic()
	{
		return _dbDataDic;
	}

	public List<ShopDbData> GetDbListByCategory(ShopCategory shopCategory)
	{
		List<ShopDbData> result = new List<ShopDbData>();
		// The result follows the dictionary's enumeration order, not id order.
		foreach (ShopDbData data in _dbDataDic.Values)
		{
			if (data.Category == shopCategory)
			{
				if (data.Category == ShopCategory.Event)
				{
					// When isUseBecomeAd returns false, all four offerwall pay types are dropped
					// from Event listings.
					if (!Singleton<BecomeAdPlugin>.Instance.isUseBecomeAd())
					{
						if (data.PayType == ShopPayType.Offerwall1 || data.PayType == ShopPayType.Offerwall2 || data.PayType == ShopPayType.Offerwall3 || data.PayType == ShopPayType.Offerwall4)
						{
							continue;
						}
					}

					// Offerwall1 to 3 are further dropped outside Korean; so on other languages
					// only Offerwall4 can remain, and only when the plugin is in use.
					if (data.PayType == ShopPayType.Offerwall1 || data.PayType == ShopPayType.Offerwall2 || data.PayType == ShopPayType.Offerwall3)
					{
						// 다른 나라에는 리워드 비디오 광고가 안나오도록 함
						if (Application.systemLanguage != SystemLanguage.Korean)
						{
							continue;
						}
					}
				}
				result.Add(data);
			}
		}
		
		return result;
	}

	public ShopDbData GetShopDbDataByProductId(string productId)
	{
		foreach (ShopDbData data in _dbDataDic.Values)
		{
			// The first matching row is returned; a row whose productId is null makes Equals
			// throw.
			if (data.productId.Equals(productId))
				return data;
		}
		Debug.LogError("productId is Not Exist : " + productId);
		return null;
	}
}
