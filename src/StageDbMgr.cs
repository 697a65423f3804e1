/*
 * Loads StageDb rows keyed by id. Each row has area, round, per-part item grades, win and lose
 * rewards and an enemy id list, and links to its neighbours through prevId and nextId. A negative
 * prevId marks the first stage and a negative nextId the last.
 */
using System.Collections.Generic;

public class StageReward
{
	public int type;
	public int value;

	public RewardType Type
	{
		get { return (RewardType)type; }
	}
}

public class StageDbData
{
	public int id;
	public int prevId;
	public int nextId;
	public int area;
	public int round;
	public int glovesGrade;
	public int helmetGrade;
	public int armorGrade;
	public int bootsGrade;
	public int glassesGrade;
	public int heartGrade;
	public string areaCapId;
	public string roundCapId;
	public StageReward winReward;
	public StageReward loseReward;
	public List<int> enemyList;
}

public class StageDbMgr : DbSingleton<StageDbMgr>
{
	private Dictionary<int, StageDbData> _dbDic = new Dictionary<int, StageDbData>();

	public int _dbCount {  get; private set; }
	
	override protected void SetDbId()
	{
		_dbId = DbId.StageDb;
	}

	public override void Init()
	{
		base.Init();
		string path = ResourcesPath.GetDbPath(_dbId);
		List<StageDbData> jsonInfoList = new List<StageDbData>();
		RbJsonLoader<StageDbData>.Load(path, jsonInfoList, false);
		_dbCount = jsonInfoList.Count;
		for (int i = 0; i < _dbCount; i++)
		{
			StageDbData jsonInfo = jsonInfoList[i];
			_dbDic.Add(jsonInfo.id, jsonInfo);
		}
	}

	public StageDbData GetDbData(int id)
	{
		StageDbData result;
		_dbDic.TryGetValue(id, out result);
		return result;
	}

	public Dictionary<int, StageDbData> GetDbDataDic()
	{
		return _dbDic;
	}

	public int GetFirstStageId()
	{
		foreach (StageDbData data in _dbDic.Values)
		{
			// Returns the first row found with a negative prevId; if there is none, the result is
			// 0.
			if (data.prevId < 0)
				return data.id;
		}
		return 0;
	}

	public bool IsLastRound(int stageId)
	{
		// The last stage, or an unknown id, counts as a last round without looking up a next
		// stage.
		if (IsAllClearStage(stageId))
			return true;
		StageDbData data = GetDbData(stageId);
		StageDbData nextData = GetDbData(data.nextId);
		// For example, stage 5 in area 1 whose nextId leads to a stage in area 2 is the last round
		// of area 1.
		return data.area != nextData.area;
	}

	public bool IsAllClearStage(int stageId)
	{
		StageDbData data = GetDbData(stageId);
		// An id missing from the table also counts as all cleared.
		if (data == null || data.nextId < 0)
			return true;
		return false;
	}

	public List<StageDbData> GetDbListByArea(int areaId)
	{
		List<StageDbData> result = new List<StageDbData>();
		foreach (StageDbData data in _dbDic.Values)
		{
			if (data.area == areaId)
				result.Add(data);
		}
		return result;
	}
}
