/*
 * Defines a tutorial step row: caption ids, sprite names, integer-coded condition, action, active
 * and popup types (each with a value), and a reward list. TutorialDb is loaded into a dictionary
 * keyed by id when the singleton is created. The typed properties cast the stored integers to
 * their enums without range checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialDbData
{
	public int id;
	public string titleCapId;
	public string descCapId;
	public string descSpName;
	public string iconSpName;
	public string iconCapId;
	public int conditionType;
	public int conditionValue;
	public int actionType;
	public int actionValue;
	public int activeType;
	public int activeValue;
	public List<RewardBase> reward;
	public int popUpType;

	public TutorialConditionType ConditionType
	{
		get { return (TutorialConditionType)conditionType; }
	}

	public TutorialActionType ActionType
	{
		get { return (TutorialActionType)actionType; }
	}

	public TutorialActiveType ActiveType
	{
		get { return (TutorialActiveType)activeType; }
	}

	public TutorialPopUpType PopUpType
	{
		get { return (TutorialPopUpType)popUpType; }
	}
}

public class TutorialDbMgr : DbSingleton<TutorialDbMgr>
{
	private Dictionary<int, TutorialDbData> _dbDic = new Dictionary<int, TutorialDbData>();

	public int _dbCount {  get; private set; }
	
	override protected void SetDbId()
	{
		_dbId = DbId.TutorialDb;
	}

	public override void Init()
	{
		base.Init();
		string path = ResourcesPath.GetDbPath(_dbId);
		List<TutorialDbData> jsonInfoList = new List<TutorialDbData>();
		RbJsonLoader<TutorialDbData>.Load(path, jsonInfoList, false);
		_dbCount = jsonInfoList.Count;
		for (int i = 0; i < _dbCount; i++)
		{
			TutorialDbData jsonInfo = jsonInfoList[i];
			// Row ids must be unique, since Dictionary.Add throws on a duplicate key.
			_dbDic.Add(jsonInfo.id, jsonInfo);
		}
	}

	public TutorialDbData GetDbData(int id)
	{
		TutorialDbData result;
		// TryGetValue leaves result null for an unknown id, and that null is returned as is.
		_dbDic.TryGetValue(id, out result);
		return result;
	}

	public Dictionary<int, TutorialDbData> GetDbDataDic()
	{
		return _dbDic;
	}
}
