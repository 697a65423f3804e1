/*
 * Stores one owned character's id, skin ownership and per-stat upgrade levels. Its stats come from
 * looking up those levels in the level tables named by the character's table row. Only power gets
 * a skin bonus: owning one extra skin adds 30% and owning both adds 50%.
 */
using UnityEngine;

public enum CharCategory { Attack =1, Defense, Weapon, End}

public class Character
{
	//*******************
	// Variables
	//*******************
	public int id;
	public int equipSkin;
	public bool hasSkin1;
	public bool hasSkin2;
	public int powerLv;
	public int hpLv;
	public int criDmgLv;
	public int criProbLv;
	public int autoSpeedLv;
	public int actSkillLv;

	//*******************
	// Define
	//*******************
	public void Init(int newId)
	{
		id = newId;

		equipSkin = (int)CharSkin.Base;
		hasSkin1 = false;
		hasSkin2 = false;
		powerLv = 0;
		hpLv = 0;
		criDmgLv = 0;
		criProbLv = 0;
		autoSpeedLv = 0;
		actSkillLv = 0;
	}

	//*********************
	// Value
	//*********************
	public int GetStat(CharStat statType)
	{
		CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(id);
		int statValue = 0;

		if(statType == CharStat.Power)
		{
			statValue = GetPowerStat();
		}
		else if(statType == CharStat.Hp)
		{
			statValue = DbSingleton<LevelDbMgr>.Instance.GetValue(charDbData.hpLvId, hpLv);
		}
		else if(statType == CharStat.CriDmg)
		{
			statValue = DbSingleton<LevelDbMgr>.Instance.GetValue(charDbData.criDmgLvId, criDmgLv);
		}
		else if(statType == CharStat.CriProb)
		{
			statValue = DbSingleton<LevelDbMgr>.Instance.GetValue(charDbData.criProbLvId, criProbLv);
		}
		else if (statType == CharStat.AutoSpeed)
		{
			statValue = DbSingleton<LevelDbMgr>.Instance.GetValue(charDbData.autoSpeedLvId, autoSpeedLv);
		}

		return statValue;
	}

	/// <summary>
	/// Indexes 1 and 2 report the purchase flags; any other index, including the base skin, counts
	/// as owned.
	/// </summary>
	public bool HasSkin(int skinIdx)
	{
		if (skinIdx == 1)
			return hasSkin1;
		else if (skinIdx == 2)
			return hasSkin2;

		return true;
	}

	/// <summary>
	/// Returns only the skin-bonus part of power: a base of 200 with one skin gives 260 - 200 = 60.
	/// </summary>
	public int GetPowerPlusStat()
	{
		CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(id);
		int charPower = DbSingleton<LevelDbMgr>.Instance.GetValue(charDbData.powerLvId, powerLv);
		return GetPowerStat() - charPower;
	}

	public int GetPowerStat()
	{
		CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(id);
		int charPower = DbSingleton<LevelDbMgr>.Instance.GetValue(charDbData.powerLvId, powerLv);
		int hasSkinCnt = 0;
		hasSkinCnt = (HasSkin(1) == false) ? hasSkinCnt : hasSkinCnt + 1;
		hasSkinCnt = (HasSkin(2) == false) ? hasSkinCnt : hasSkinCnt + 1;

		int powerPer = 0;
		if (hasSkinCnt == 1) { powerPer = 30; }
		else if (hasSkinCnt == 2) { powerPer = 50; }

		// Integer math truncates the bonus: a base of 101 with both skins gives 101 + 5050/100 =
		// 101 + 50 = 151.
		charPower = charPower + (charPower * powerPer / 100);

		return charPower;
	}
}
