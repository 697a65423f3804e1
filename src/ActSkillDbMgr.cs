/*
 * Loads the ActSkillDb JSON table into a dictionary keyed by id. DbSingleton's static constructor
 * runs Init once, when the instance is first created, and later lookups read only from that
 * dictionary.
 */
using System.Collections.Generic;

public class ActSkillDbMgr : DbSingleton<ActSkillDbMgr>
{
	private Dictionary<int, ActSkillDbData> _dbDic = new Dictionary<int, ActSkillDbData>();

	public int _dbCount {  get; private set; }
	
	override protected void SetDbId()
	{
		_dbId = DbId.ActSkillDb;
	}

	public override void Init()
	{
		base.Init();
		string path = ResourcesPath.GetDbPath(_dbId);
		List<ActSkillDbData> jsonInfoList = new List<ActSkillDbData>();
		RbJsonLoader<ActSkillDbData>.Load(path, jsonInfoList, false);
		_dbCount = jsonInfoList.Count;
		for (int i = 0; i < _dbCount; i++)
		{
			ActSkillDbData jsonInfo = jsonInfoList[i];
			// Dictionary.Add throws on a repeated key, so every row id in the table must be
			// unique.
			_dbDic.Add(jsonInfo.id, jsonInfo);
		}
	}

	public ActSkillDbData GetDbData(int id)
	{
		ActSkillDbData result;
		// TryGetValue leaves result null for an unknown id, so callers get null rather than an
		// exception.
		_dbDic.TryGetValue(id, out result);
		return result;
	}

	public Dictionary<int, ActSkillDbData> GetDbDataDic()
	{
		return _dbDic;
	}
}
