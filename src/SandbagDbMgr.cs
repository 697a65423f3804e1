/*
 * Loads SandbagDb rows keyed by id, each with hp, level-up cost, reward boxes and talk caption
 * ids. The next-level and max-level checks treat ids as running from 1 to the row count.
 */
using System.Collections.Generic;
using UnityEngine;

public class SandbagRewardBox
{
	public int type;	// 재화
	public int min;
	public int max;
	public int prob;	// 확률
}

public class SandbagDbData
{
	public int id;
	public string nameCapId;
	public string path;
	public int hp;
	public int lvUpCost;
	public int rewardCount;
	public List<SandbagRewardBox> reward;
	public List<string> talkCapIdList;
}

public class SandbagDbMgr : DbSingleton<SandbagDbMgr>
{
	private Dictionary<int, SandbagDbData> _dbDic = new Dictionary<int, SandbagDbData>();

	public int _dbCount {  get; private set; }
	
	override protected void SetDbId()
	{
		_dbId = DbId.SandbagDb;
	}

	public override void Init()
	{
		base.Init();
		string path = ResourcesPath.GetDbPath(_dbId);
		List<SandbagDbData> jsonInfoList = new List<SandbagDbData>();
		RbJsonLoader<SandbagDbData>.Load(path, jsonInfoList, false);
		_dbCount = jsonInfoList.Count;
		for (int i = 0; i < _dbCount; i++)
		{
			SandbagDbData jsonInfo = jsonInfoList[i];
			_dbDic.Add(jsonInfo.id, jsonInfo);
		}
	}

	public SandbagDbData GetDbData(int id)
	{
		SandbagDbData result;
		_dbDic.TryGetValue(id, out result);
		return result;
	}

	public Dictionary<int, SandbagDbData> GetDbDataDic()
	{
		return _dbDic;
	}

	public bool IsExistId(int id)
	{
		return _dbDic.ContainsKey(id);
	}

	public SandbagDbData GetNextLvData(int id)
	{
		int nextId = id + 1;
		// With 10 rows, id 9 returns row 10, and ids 10 and above also return row 10, the last
		// one.
		if (_dbDic.Count < nextId)
			return _dbDic[_dbDic.Count];
		else
			return _dbDic[nextId];
	}

	public bool IsMaxLv(int id)
	{
		// With 10 rows, ids 10 and above count as the highest level.
		if (_dbDic.Count <= id)
			return true;

		return false;
	}
}
