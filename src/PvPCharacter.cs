/*
 * Builds a fighter's combat stats for a duel from one of three sources: the player's character
 * with its equipped items, a character plus item ids received in PlayerInfo, or an enemy row from
 * the stage and enemy tables with items picked by grade. All three constructors use the same
 * integer-percent formulas: gloves raise power, armor and helmet raise ten times base HP, boots
 * set punch speed and glasses set avoidance. The heart item's value is then added as a further
 * percent to each stat through GetFinalStat. _itemStat keeps the values before the heart bonus and
 * _finalStat the values after it.
 */
using UnityEngine;

public enum Rule { Boxing=1, Mma, End}//결투규칙.

public class PvPCharacter
{
	public PvPCharStat _itemStat;
	public PvPCharStat _finalStat;
	public int _charId;
	public CharSkin _charSkin;
	public int _heartValue;

	public PvPCharacter(Character userChar)
	{
		_charId = userChar.id;
		_charSkin = (CharSkin)(userChar.equipSkin);

		// _heartValue must be set before any GetFinalStat call, because every final stat is scaled
		// by it.
		int heartId = ClCtrl.Instance.GetEquipItemId(ItemParts.Heart);
		ItemDbData heartDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(heartId);
		_heartValue = heartDbData.value;


		int baseCharPower = userChar.GetStat(CharStat.Power);
		int glovesId = ClCtrl.Instance.GetEquipItemId(ItemParts.Gloves);
		int glovesValue = (glovesId <= 0) ? 0 : DbSingleton<ItemDbMgr>.Instance.GetDbData(glovesId).value;
		// Gloves add their value as a percent of base power: a base of 200 with gloves 25 gives
		// 200 + 50 = 250, and a heart value of 10 then makes the final power 275.
		int charPower = baseCharPower + (baseCharPower * glovesValue / 100);
		int finalCharPower = GetFinalStat(charPower);

		int baseCharHp = userChar.GetStat(CharStat.Hp);
		int helmetId = ClCtrl.Instance.GetEquipItemId(ItemParts.Helmet);
		int helmetValue = (helmetId <= 0) ? 0 : DbSingleton<ItemDbMgr>.Instance.GetDbData(helmetId).value;
		int armorId = ClCtrl.Instance.GetEquipItemId(ItemParts.Armor);
		int armorValue = (armorId <= 0) ? 0 : DbSingleton<ItemDbMgr>.Instance.GetDbData(armorId).value;
		// Base HP is multiplied by 10, armor adds its percent of that, and the helmet adds its
		// percent of the result: base 50, armor 20 and helmet 10 give 500 + 100 = 600, then 600 +
		// 60 = 660.
		int charHp = (baseCharHp * 10) + (baseCharHp * 10 * armorValue / 100);
		charHp = charHp + (charHp * helmetValue / 100);
		int finalCharHp = GetFinalStat(charHp);

		// Crit damage and crit chance get no item bonus, only the heart bonus.
		int baseCriDmg = userChar.GetStat(CharStat.CriDmg);
		int finalCriDmg = GetFinalStat(baseCriDmg);

		int baseCriProb = userChar.GetStat(CharStat.CriProb);
		int finalCriProb = GetFinalStat(baseCriProb);

		int bootsId = ClCtrl.Instance.GetEquipItemId(ItemParts.Boots);
		// No boots means a base punch speed of 100. The final value is the heart-scaled figure
		// times 3, so 100 with heart 10 gives 110 * 3 = 330, while _itemStat keeps the unscaled
		// 100.
		int bootsValue = (bootsId <= 0) ? 100 : DbSingleton<ItemDbMgr>.Instance.GetDbData(bootsId).value;
		int charPunchSpeed = GetFinalStat(bootsValue) * 3;

		int glassesId = ClCtrl.Instance.GetEquipItemId(ItemParts.Glasses);
		// The glasses value is multiplied by 100, so a glasses value of 3 gives 300 avoidance; no
		// glasses gives 0.
		int charAvoidValue = (glassesId <= 0) ? 0 : DbSingleton<ItemDbMgr>.Instance.GetDbData(glassesId).value * 100;
		int finalAvoidValue = GetFinalStat(charAvoidValue);

		this._itemStat = new PvPCharStat(charPower, charHp, baseCriDmg, baseCriProb, bootsValue, charAvoidValue);
		this._finalStat = new PvPCharStat(finalCharPower, finalCharHp, finalCriDmg, finalCriProb, charPunchSpeed, finalAvoidValue);
	}

	/// <summary>
	/// 직접 PvP 매칭이 아닌, 서버에서 받아온 PvP 스탯으로 결투 세팅을 하기 위한 생성자 입니다.
	/// </summary>
	/// <param name="enemyChar">캐릭터 정보.</param>
	/// <param name="playerInfo">착용중인 아이템 정보.</param>
	public PvPCharacter(Character enemyChar, PlayerInfo playerInfo)
	{
		_charId = enemyChar.id;
		_charSkin = (CharSkin)(enemyChar.equipSkin);

		// Uses the same formulas as the first constructor, but the item ids come from the received
		// PlayerInfo instead of ClCtrl's equipped items.
		int heartId = playerInfo._heartItemId;
		ItemDbData heartDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(heartId);
		_heartValue = heartDbData.value;


		int baseCharPower = enemyChar.GetStat(CharStat.Power);
		int glovesId = playerInfo._glovesId;
		int glovesValue = (glovesId <= 0) ? 0 : DbSingleton<ItemDbMgr>.Instance.GetDbData(glovesId).value;
		int charPower = baseCharPower + (baseCharPower * glovesValue / 100);
		int finalCharPower = GetFinalStat(charPower);

		int baseCharHp = enemyChar.GetStat(CharStat.Hp);
		int helmetId = playerInfo._helmetId;
		int helmetValue = (helmetId <= 0) ? 0 : DbSingleton<ItemDbMgr>.Instance.GetDbData(helmetId).value;
		int armorId = playerInfo._armorId;
		int armorValue = (armorId <= 0) ? 0 : DbSingleton<ItemDbMgr>.Instance.GetDbData(armorId).value;
		int charHp = (baseCharHp * 10) + (baseCharHp * 10 * armorValue / 100);
		charHp = charHp + (charHp * helmetValue / 100);
		int finalCharHp = GetFinalStat(charHp);

		int baseCriDmg = enemyChar.GetStat(CharStat.CriDmg);
		int finalCriDmg = GetFinalStat(baseCriDmg);

		int baseCriProb = enemyChar.GetStat(CharStat.CriProb);
		int finalCriProb = GetFinalStat(baseCriProb);

		int bootsId = playerInfo._bootsId;
		int bootsValue = (bootsId <= 0) ? 100 : DbSingleton<ItemDbMgr>.Instance.GetDbData(bootsId).value;
		int charPunchSpeed = GetFinalStat(bootsValue) * 3;

		int glassesId = playerInfo._glassesId;
		int charAvoidValue = (glassesId <= 0) ? 0 : DbSingleton<ItemDbMgr>.Instance.GetDbData(glassesId).value * 100;
		int finalAvoidValue = GetFinalStat(charAvoidValue);
		
		this._itemStat = new PvPCharStat(charPower, charHp, baseCriDmg, baseCriProb, bootsValue, charAvoidValue);
		this._finalStat = new PvPCharStat(finalCharPower, finalCharHp, finalCriDmg, finalCriProb, charPunchSpeed, finalAvoidValue);
	}

	/// <summary>
	/// Builds an enemy only from tables: every item part is picked by the grade the stage row
	/// gives, and the enemy row's stat levels select the level-table entries.
	/// </summary>
	public PvPCharacter(int stageId, int enemyId)
	{
		StageDbData stageDbData = DbSingleton<StageDbMgr>.Instance.GetDbData(stageId);
		EnemyDbData enemyDbData = DbSingleton<EnemyDbMgr>.Instance.GetDbData(enemyId);

		//********************
		//* 캐릭터&HP 관련
		//********************
		_charId = (enemyDbData.skinIdx / 10) * 1000;
		// skinIdx packs both values: the tens part times 1000 gives the character id, and the last
		// digit minus 1 gives the skin, so skinIdx 23 gives id 2000 and skin value 2.
		_charSkin = (CharSkin)(enemyDbData.skinIdx % 10 - 1);
		int heartId = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(ItemParts.Heart, stageDbData.heartGrade).id;
		ItemDbData heartDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(heartId);
		this._heartValue = heartDbData.value;

		// Enemy levels are stored counting from 1, so level 1 reads entry 0 of the level table,
		// the same entry a new player character at level 0 reads.
		int baseCharPower = DbSingleton<LevelDbMgr>.Instance.GetValue(enemyDbData.powerLvDbId, enemyDbData.powerLv - 1);
		int glovesValue = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(ItemParts.Gloves, stageDbData.glovesGrade).value;
		int charPower = baseCharPower + (baseCharPower * glovesValue / 100);
		int finalCharPower = GetFinalStat(charPower);

		int baseCharHp = DbSingleton<LevelDbMgr>.Instance.GetValue(enemyDbData.hpLvDbId, enemyDbData.hpLv - 1);
		int helmetValue = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(ItemParts.Helmet, stageDbData.helmetGrade).value;
		int armorValue = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(ItemParts.Armor, stageDbData.armorGrade).value;
		int charHp = (baseCharHp * 10) + (baseCharHp * 10 * armorValue / 100);
		charHp = charHp + (charHp * helmetValue / 100);
		int finalCharHp = GetFinalStat(charHp);

		int baseCriDmg = DbSingleton<LevelDbMgr>.Instance.GetValue(enemyDbData.criDmgLvDbId, enemyDbData.criDmgLv - 1);
		int finalCriDmg = GetFinalStat(baseCriDmg);
		int baseCriProb = DbSingleton<LevelDbMgr>.Instance.GetValue(enemyDbData.criProbLvDbId, enemyDbData.criProbLv - 1);
		int finalCriProb = GetFinalStat(baseCriProb);

		int bootsValue = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(ItemParts.Boots, stageDbData.bootsGrade).value;
		int charPunchSpeed = GetFinalStat(bootsValue) * 3;
		int charAvoidValue = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(ItemParts.Glasses, stageDbData.glassesGrade).value * 100;
		int finalAvoidValue = GetFinalStat(charAvoidValue);

		//******************
		//* 종합 수치
		//******************
		this._itemStat = new PvPCharStat(charPower, charHp, baseCriDmg, baseCriProb, bootsValue, charAvoidValue);
		this._finalStat = new PvPCharStat(finalCharPower, finalCharHp, finalCriDmg, finalCriProb, charPunchSpeed, finalAvoidValue);
	}

	/// <summary>
	/// Adds _heartValue as a percent with integer truncation: a base of 33 with heart 10 gives 33 +
	/// 330/100 = 36.
	/// </summary>
	private int GetFinalStat(int baseStat)
	{
		int finalStat = baseStat + (baseStat * _heartValue / 100);
		return finalStat;
	}
}

public class PvPCharStat
{
	//*****************************
	// Variables
	//*****************************
	public int _power;
	public int _hp;
	public int _criDmg;
	public int _criProb;
	public int _punchSpeed;
	public int _avoid;

	//*****************************
	// Constructor
	//*****************************
	public PvPCharStat(int power, int hp, int criDmg, int criProb, int punchSpeed, int avoid)
	{
		_power = power;
		_hp = hp;
		_criDmg = criDmg;
		_criProb = criProb;
		_punchSpeed = punchSpeed;
		_avoid = avoid;
	}

	//*****************************
	// Value
	//*****************************
	public int GetTotalPoint()
	{
		// Attack is power plus its crit-damage percent, added to power plus its punch-speed
		// percent, then doubled. Defense is HP plus the avoid percent of HP/10, with HP/10
		// truncated first. The sum is scaled by 0.1 and truncated. Example: power 100, criDmg 50,
		// punchSpeed 330, hp 600 and avoid 300 give attack (150 + 430) * 2 = 1160, defense 600 +
		// 180 = 780, and a total of 194.
		int attackTotalStat = _power + (_power * _criDmg / 100);
		int speedTotalStat = _power + (_power * _punchSpeed / 100);

		int attackPoint = (attackTotalStat + speedTotalStat) * 2;

		int defensePoint = _hp + (_hp/10 * _avoid / 100);

		int totalPoint = (int)((attackPoint + defensePoint) * 0.1f);

		return totalPoint;
	}
}
