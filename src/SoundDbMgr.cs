/*
 * Loads the SoundDb table, which maps string sound ids to resource paths, and returns null for an
 * unknown id.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundDbData
{
	public string id;
	public string path;
}

public class SoundDbMgr : DbSingleton<SoundDbMgr>
{
	private Dictionary<string, SoundDbData> _dbDataDic = new Dictionary<string, SoundDbData>();

	override protected void SetDbId()
	{
		_dbId = DbId.SoundDb;
	}

	public override void Init()
	{
		base.Init();
		string path = ResourcesPath.GetDbPath(_dbId);
		List<SoundDbData> jsonInfoList = new List<SoundDbData>();
		RbJsonLoader<SoundDbData>.Load(path, jsonInfoList, false);
		for (int i = 0; i < jsonInfoList.Count; i++)
		{
			SoundDbData jsonInfo = jsonInfoList[i];
			// Duplicate ids make Dictionary.Add throw, so each id may appear only once.
			_dbDataDic.Add(jsonInfo.id, jsonInfo);
		}
	}

	public SoundDbData GetDbData(string id)
	{
		// A null id makes ContainsKey throw ArgumentNullException.
		if (!_dbDataDic.ContainsKey(id))
			return null;
		
		SoundDbData result = _dbDataDic[id];
		return result;
	}

	public Dictionary<string, SoundDbData> GetDbDataDic()
	{
		return _dbDataDic;
	}
}
