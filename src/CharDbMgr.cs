/*
 * Defines a character row: caption ids, level table ids, an active skill id and three skin costs.
 * CharDb is loaded into a dictionary keyed by id when the singleton is created, and GetSkinCost
 * picks one of the cost fields by skin.
 */
using System.Collections.Generic;

public class CharDbData
{
	public int id;
	public string nameCapId;
	public string nickNameCapId;
	public string descCapId;
	public string path;

	public int powerLvId;
	public int hpLvId;
	public int criDmgLvId;
	public int criProbLvId;

	public int autoSpeedLvId;

	public int actSkillId;
	
	public int buyCost;
	public int buyCostSkin1;
	public int buyCostSkin2;
}

public class CharDbMgr : DbSingleton<CharDbMgr>
{
	private Dictionary<int, CharDbData> _dbDic = new Dictionary<int, CharDbData>();

	public int _dbCount {  get; private set; }
	
	override protected void SetDbId()
	{
		_dbId = DbId.CharDb;
	}

	public override void Init()
	{
		base.Init();
		string path = ResourcesPath.GetDbPath(_dbId);
		List<CharDbData> jsonInfoList = new List<CharDbData>();
		RbJsonLoader<CharDbData>.Load(path, jsonInfoList, false);
		_dbCount = jsonInfoList.Count;
		for (int i = 0; i < _dbCount; i++)
		{
			CharDbData jsonInfo = jsonInfoList[i];
			// Row ids must be unique, since Dictionary.Add throws on a duplicate.
			_dbDic.Add(jsonInfo.id, jsonInfo);
		}
	}

	public CharDbData GetDbData(int id)
	{
		CharDbData result;
		_dbDic.TryGetValue(id, out result);
		return result;
	}

	public Dictionary<int, CharDbData> GetDbDataDic()
	{
		return _dbDic;
	}

	public int GetSkinCost(int id, CharSkin skin)
	{
		// An unknown id gives null data, so the field access below throws NullReferenceException.
		CharDbData data = GetDbData(id);
		// Base and Skin1 have their own fields; any other skin value returns buyCostSkin2.
		if (skin == CharSkin.Base)
			return data.buyCost;
		else if (skin == CharSkin.Skin1)
			return data.buyCostSkin1;
		else
			return data.buyCostSkin2;
	}
}
