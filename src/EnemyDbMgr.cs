/*
 * Defines an enemy row: a skin index, plus a level table id and level for power, hp, critical
 * damage and critical probability. EnemyDb is loaded into a dictionary keyed by id when the
 * singleton is created, and lookups return null for unknown ids.
 */
using System.Collections.Generic;

public class EnemyDbData
{
	public int id;
	public int skinIdx;
	public int powerLvDbId;
	public int powerLv;
	public int hpLvDbId;
	public int hpLv;
	public int criDmgLvDbId;
	public int criDmgLv;
	public int criProbLvDbId;
	public int criProbLv;
}

public class EnemyDbMgr : DbSingleton<EnemyDbMgr>
{
	private Dictionary<int, EnemyDbData> _dbDic = new Dictionary<int, EnemyDbData>();

	public int _dbCount {  get; private set; }
	
	override protected void SetDbId()
	{
		_dbId = DbId.EnemyDb;
	}

	public override void Init()
	{
		base.Init();
		string path = ResourcesPath.GetDbPath(_dbId);
		List<EnemyDbData> jsonInfoList = new List<EnemyDbData>();
		RbJsonLoader<EnemyDbData>.Load(path, jsonInfoList, false);
		_dbCount = jsonInfoList.Count;
		for (int i = 0; i < _dbCount; i++)
		{
			EnemyDbData jsonInfo = jsonInfoList[i];
			// Row ids must be unique, since Dictionary.Add throws on a duplicate key.
			_dbDic.Add(jsonInfo.id, jsonInfo);
		}
	}

	public EnemyDbData GetDbData(int id)
	{
		EnemyDbData result;
		_dbDic.TryGetValue(id, out result);
		return result;
	}

	public Dictionary<int, EnemyDbData> GetDbDataDic()
	{
		return _dbDic;
	}

}
