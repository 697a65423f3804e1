/*
 * Loads ItemDb equipment rows keyed by id. It answers queries by part, by part and grade, and
 * whether an item has a next grade. Grades chain through nextGradeId, where zero or less marks the
 * last grade. Part queries scan every row.
 */
using System.Collections.Generic;

public class ItemDbData
{
	public int id;
	public int parts;
	public int grade;
	public int nextGradeId;
	public int value;
	public int cost;
	public string nameCapId;
	public string spName;

	/// <summary>
	/// The cast does not check the stored number against the defined ItemParts values.
	/// </summary>
	public ItemParts Parts
	{
		get { return (ItemParts)parts; }
	}
}

public class ItemDbMgr : DbSingleton<ItemDbMgr>
{
	private Dictionary<int, ItemDbData> _dbDic = new Dictionary<int, ItemDbData>();

	public int _dbCount {  get; private set; }
	
	override protected void SetDbId()
	{
		_dbId = DbId.ItemDb;
	}

	public override void Init()
	{
		base.Init();
		string path = ResourcesPath.GetDbPath(_dbId);
		List<ItemDbData> jsonInfoList = new List<ItemDbData>();
		RbJsonLoader<ItemDbData>.Load(path, jsonInfoList, false);
		_dbCount = jsonInfoList.Count;
		for (int i = 0; i < _dbCount; i++)
		{
			ItemDbData jsonInfo = jsonInfoList[i];
			_dbDic.Add(jsonInfo.id, jsonInfo);
		}
	}

	public ItemDbData GetDbData(int id)
	{
		ItemDbData result;
		_dbDic.TryGetValue(id, out result);
		return result;
	}

	public Dictionary<int, ItemDbData> GetDbDataDic()
	{
		return _dbDic;
	}

	public List<ItemDbData> GetDbDataByParts(ItemParts parts)
	{
		List<ItemDbData> result = new List<ItemDbData>();
		// The result follows the dictionary's enumeration order, not id or grade order.
		foreach (ItemDbData data in _dbDic.Values)
		{
			if (data.Parts == parts)
				result.Add(data);
		}
		return result;
	}

	public ItemDbData GetDbDataByGrade(ItemParts parts, int grade)
	{
		List<ItemDbData> list = GetDbDataByParts(parts);
		for (int i = 0; i < list.Count; i++)
		{
			// The first match is returned, so if two rows of one part share a grade, only one of
			// them can be reached.
			if (list[i].grade == grade)
				return list[i];
		}
		return null;
	}

	public bool IsMaxLv(int id)
	{
		ItemDbData data = GetDbData(id);
		return data.nextGradeId <= 0;
	}
}
