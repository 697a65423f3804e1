/*
 * Owns the player's list of characters, which is loaded from SaveMgr at construction; each change
 * made here saves the whole CharStatus again. Buying adds a fresh Character and charges cash
 * unless the caller waives the cost. Enhancing raises one stat level and charges coins, except
 * auto speed, which charges cash. Skin purchase and equip change the character's skin fields.
 * Lookups scan the list by id, and GetCharacter returns null for an id that is not owned.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharMgr
{
	//*******************
	// Variables
	//*******************
	private CharStatus _charStatus = new CharStatus();

	//*******************
	// Constructor
	//*******************
	public CharMgr()
	{
		_charStatus = SaveMgr.LoadCharStatus();
	}

	//*******************
	// Function
	//*******************
	public void BuyChar(int charId, bool isNocost = false)
	{
		if (IsExistChar(charId) == false)
		{
			int charCost = DbSingleton<CharDbMgr>.Instance.GetSkinCost(charId, CharSkin.Base);

			Character newCharacter = new Character();
			newCharacter.Init(charId);
			_charStatus._charList.Add(newCharacter);
			SaveMgr.SaveCharStatus(_charStatus);
			if(isNocost == false)
			{
				ClCtrl.Instance.CashChange(-charCost);
				IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_3, CashUseType.BuyChar.ToString());
			}
		}
	}

	public List<Character> GetCharList()
	{
		return _charStatus._charList;
	}

	public CharStatus GetCharStatus()
	{
		return _charStatus;
	}

	public void SetCharStatus(CharStatus charStatus)
	{
		_charStatus = charStatus;
		SaveMgr.SaveCharStatus(_charStatus);
	}

	/// <summary>
	/// Returns the first character with this id, or logs the id and returns null when none is
	/// owned.
	/// </summary>
	public Character GetCharacter(int id)
	{
		for (int cnt = 0; cnt < _charStatus._charList.Count; ++cnt)
		{
			if (_charStatus._charList[cnt].id == id)
			{
				return _charStatus._charList[cnt];
			}
		}

		Debug.Log("Char Is Not Exist : " + id);
		return null;
	}

	public bool IsExistChar(int charId)
	{
		for (int cnt = 0; cnt < _charStatus._charList.Count; ++cnt)
		{
			if (_charStatus._charList[cnt].id == charId)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Does nothing unless ViewFunc approves. Each branch reads the cost at the current level
	/// before raising it, so going from level 3 to 4 costs the level-3 entry of that stat's level
	/// table; the act skill uses the level table named by its own skill row.
	/// </summary>
	public void EnhanceChar(int charId, CharEnhanceType charEnhanceType)
	{
		if (ViewFunc.IsPossibleEnhanceChar(charId, charEnhanceType))
		{
			Character character = GetCharacter(charId);
			CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(charId);
			int enhanceCost = 0;

			if (charEnhanceType == CharEnhanceType.Power)
			{
				enhanceCost = DbSingleton<LevelDbMgr>.Instance.GetCost(charDbData.powerLvId, character.powerLv);
				character.powerLv++;
			}
			else if (charEnhanceType == CharEnhanceType.Hp)
			{
				enhanceCost = DbSingleton<LevelDbMgr>.Instance.GetCost(charDbData.hpLvId, character.hpLv);
				character.hpLv++;
			}
			else if (charEnhanceType == CharEnhanceType.CriDmg)
			{
				enhanceCost = DbSingleton<LevelDbMgr>.Instance.GetCost(charDbData.criDmgLvId, character.criDmgLv);
				character.criDmgLv++;
			}
			else if (charEnhanceType == CharEnhanceType.CriProb)
			{
				enhanceCost = DbSingleton<LevelDbMgr>.Instance.GetCost(charDbData.criProbLvId, character.criProbLv);
				character.criProbLv++;
			}
			else if (charEnhanceType == CharEnhanceType.ActSkill)
			{
				ActSkillDbData actSkillDbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(charDbData.actSkillId);
				enhanceCost = DbSingleton<LevelDbMgr>.Instance.GetCost(actSkillDbData.lvId, character.actSkillLv);
				character.actSkillLv++;
			}
			else if (charEnhanceType == CharEnhanceType.AutoSpeed)
			{
				enhanceCost = DbSingleton<LevelDbMgr>.Instance.GetCost(charDbData.autoSpeedLvId, character.autoSpeedLv);
				character.autoSpeedLv++;
				ClCtrl.Instance.CashChange(-enhanceCost);
				SaveMgr.SaveCharStatus(_charStatus);
				IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_3, CashUseType.PunchSpeedUpgrade.ToString());
				return;
			}

			// Reached by the coin-priced types; an approved enhance type that matches no branch
			// still saves but deducts a cost of 0.
			ClCtrl.Instance.CoinChange(-enhanceCost);
			SaveMgr.SaveCharStatus(_charStatus);
		}
	}

	/// <summary>
	/// Marks Skin1 or Skin2 as owned and equips it at once; for any other skin value only the
	/// equipped skin changes. The character must be owned, since GetCharacter returns null
	/// otherwise. Cash and the analytics tag are skipped when isNoCost is true.
	/// </summary>
	public void BuySkin(int charId, CharSkin buySkin, bool isNoCost = false)
	{
		Character character = GetCharacter(charId);
		int skinCost = DbSingleton<CharDbMgr>.Instance.GetSkinCost(charId, buySkin);

		if (buySkin == CharSkin.Skin1) { character.hasSkin1 = true; }
		else if (buySkin == CharSkin.Skin2) { character.hasSkin2 = true; }

		character.equipSkin = (int)buySkin;
		
		
		if(isNoCost == false)
		{
			ClCtrl.Instance.CashChange(-skinCost);
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_3, CashUseType.BuyCharSkin.ToString());
		}

		SaveMgr.SaveCharStatus(_charStatus);
	}

	/// <summary>
	/// Changes only the equipped skin index; ownership is neither checked nor changed here.
	/// </summary>
	public void EquipSkin(int charId, CharSkin equipSkin)
	{
		Character character = GetCharacter(charId);
		character.equipSkin = (int)equipSkin;
		SaveMgr.SaveCharStatus(_charStatus);
	}
}
