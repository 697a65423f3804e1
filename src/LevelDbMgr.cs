/*
 * Loads LevelDb rows, each with per-level value, cost and padding lists indexed by level. It reads
 * single levels or the step between a level and the next. Out-of-range levels return -1, and the
 * highest level is the last index of the value list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelDbData
{
	public int id;
	public List<int> value;
	public List<int> cost;
	public List<int> padding;

}

public class LevelDbMgr : DbSingleton<LevelDbMgr>
{
	private Dictionary<int, LevelDbData> _dbDic = new Dictionary<int, LevelDbData>();

	public int _dbCount {  get; private set; }
	
	override protected void SetDbId()
	{
		_dbId = DbId.LevelDb;
	}

	public override void Init()
	{
		base.Init();
		string path = ResourcesPath.GetDbPath(_dbId);
		List<LevelDbData> jsonInfoList = new List<LevelDbData>();
		RbJsonLoader<LevelDbData>.Load(path, jsonInfoList, false);
		_dbCount = jsonInfoList.Count;
		for (int i = 0; i < _dbCount; i++)
		{
			LevelDbData jsonInfo = jsonInfoList[i];
			_dbDic.Add(jsonInfo.id, jsonInfo);
		}
	}

	public int GetValue(int id, int lv)
	{
		LevelDbData data = GetDbData(id);
		// With 5 entries, levels 0 to 4 are valid; lv 5 or more logs and returns -1.
		if (data.value.Count <= lv)
		{
			Debug.Log("ID : " + id + " Is None Lv : " + lv);
			return -1;
		}
		return data.value[lv];
	}

	public int GetCost(int id, int lv)
	{
		LevelDbData data = GetDbData(id);
		// Unlike GetValue and GetPadding, an out-of-range cost returns -1 without logging.
		if (data.cost.Count <= lv)
		{
			return -1;
		}
		return data.cost[lv];
	}

	public int GetPadding(int id, int lv)
	{
		LevelDbData data = GetDbData(id);
		if (data.padding.Count <= lv)
		{
			Debug.Log("ID : " + id + " Is None Lv : " + lv);
			return -1;
		}
		return data.padding[lv];
	}

	public bool IsMaxLv(int id, int lv)
	{
		LevelDbData data = GetDbData(id);
		// With 5 values the highest level is 4, so IsMaxLv(id, 4) is true and IsMaxLv(id, 3) is
		// false; the cost and padding lengths are not consulted.
		if (data.value.Count - 1 <= lv)
			return true;
		else
			return false;
	}

	public int GetNextLvIncreaseValue(int id, int lv)
	{
		if (!IsMaxLv(id, lv))
		{
			int value = GetValue(id, lv);
			int nextValue = GetValue(id, lv + 1);
			// For example, values [10, 15, 22] at lv 1 give 22 - 15 = 7; at the highest level the
			// method returns 0.
			return nextValue - value;
		}
		return 0;
	}

	public int GetNextLvIncreasePadding(int id, int lv)
	{
		if (!IsMaxLv(id, lv))
		{
			int padding = GetPadding(id, lv);
			int nextPadding = GetPadding(id, lv + 1);
			return nextPadding - padding;
		}
		return 0;
	}

	public LevelDbData GetDbData(int id)
	{
		LevelDbData result = null;
		_dbDic.TryGetValue(id, out result);
		if (result == null)
			Debug.Log("LevelDbData Id Is Null : " + id);
		return result;
	}

	public Dictionary<int, LevelDbData> GetDbDataDic()
	{
		return _dbDic;
	}

}
