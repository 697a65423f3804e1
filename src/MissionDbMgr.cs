/*
 * Groups MissionDb rows by mission type, keeping each type's rows in file order. It records the
 * first row of each type as that type's starting mission. Lookups scan only the list for the
 * requested type.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionDbData
{
	public int id;
	public int type;
	public int lv;
	public int goal;
	public int reward;
	public int nextMissionId; // 다음 미션이 없다면 -1 로 설정해 주세요.



	public MissionType Type
	{
		get { return (MissionType)type; }
	}
}

public class MissionDbMgr : DbSingleton<MissionDbMgr>
{
	private Dictionary<MissionType, List<MissionDbData>> _dbDic = new Dictionary<MissionType, List<MissionDbData>>();
	/// <summary>
	/// Id of the first row read for each mission type, returned by GetInitId.
	/// </summary>
	private Dictionary<MissionType, int> _initIdDic = new Dictionary<MissionType, int>();

	public int _dbCount {  get; private set; }
	
	override protected void SetDbId()
	{
		_dbId = DbId.MissionDb;
	}

	public override void Init()
	{
		base.Init();
		string path = ResourcesPath.GetDbPath(_dbId);
		List<MissionDbData> jsonInfoList = new List<MissionDbData>();
		RbJsonLoader<MissionDbData>.Load(path, jsonInfoList, false);
		_dbCount = jsonInfoList.Count;
		for (int i = 0; i < _dbCount; i++)
		{
			MissionDbData jsonInfo = jsonInfoList[i];
			if (!_dbDic.ContainsKey(jsonInfo.Type))
			{
				List<MissionDbData> list = new List<MissionDbData>() { jsonInfo };
				_dbDic[jsonInfo.Type] = list;
				// Only the first row of each type is recorded here, so row order in the file
				// decides the starting mission.
				_initIdDic[jsonInfo.Type] = jsonInfo.id;
			}
			else
				_dbDic[jsonInfo.Type].Add(jsonInfo);
		}
	}

	public MissionDbData GetDbData(MissionType type, int id)
	{
		// A type with no rows makes _dbDic[type] throw KeyNotFoundException. An id missing from
		// that type's list is logged and returns null.
		for (int i = 0; i < _dbDic[type].Count; i++)
		{
			if (_dbDic[type][i].id == id)
				return _dbDic[type][i];
		}
		Debug.Log("Type : " + type + " Id : " + id + " is Null!!");
		return null;
	}

	public Dictionary<MissionType, List<MissionDbData>> GetDbDataDic()
	{
		return _dbDic;
	}

	public int GetInitId(MissionType type)
	{
		// A type with no rows returns 0.
		int id = 0;
		_initIdDic.TryGetValue(type, out id);
		return id;
	}
}
