/*
 * Tool scene that starts the network manager and loads the setting prefabs in Awake, then shows
 * two full-width buttons. One builds AI bot PvP records from the stage table and saves each one.
 * The other sends the revision number and force flag from the app data. SettingMgr must hold the
 * prefab components before the revision button reads them, and Awake sets them up.
 */
using System.Collections.Generic;
using UnityEngine;

public class NetworkSceneMgr : MonoBehaviour
{
	void Awake()
	{
		Singleton<NetworkMgr>.Instance.Init();
		CreateSettingData();
	}

	void OnGUI()
	{
		// The area stops 50 pixels short of the bottom of the screen.
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height - 50));

		if (GUILayout.Button("PvP Bot Create", GUILayout.Height(100)))
		{
			InsertPvPInfoInternal();
		}

		if (GUILayout.Button("New Rev Setting", GUILayout.Height(100)))
		{
			SetNewRevNum();
		}
		GUILayout.EndArea();
	}

	private void CreateSettingData()
	{
		// The components are stored on SettingMgr so that SetNewRevNum can later read _appData
		// from it.
		var settingData = PrefabFunc.InstantiateSettingPrefab("SettingData", gameObject);
		SettingMgr.Instance._settingData = settingData.GetComponent<SettingData>();

		var appData = PrefabFunc.InstantiateSettingPrefab("AppData", gameObject);
		SettingMgr.Instance._appData = appData.GetComponent<SettingAppData>();
	}

	private void InsertPvPInfoInternal()
	{
		var dic = DbSingleton<StageDbMgr>.Instance.GetDbDataDic();
		List<Character> charList = new List<Character>();
		int cnt = 1;
		// One bot is made per stage, in dictionary order, with names AI Bot 1, AI Bot 2 and so on,
		// until the stage in area 6 is reached.
		int areaMax = 6;

		foreach (var stageDbData in dic.Values)
		{
			charList.Clear();

			for (int i = 0; i < stageDbData.enemyList.Count; i++)
			{
				var charData = DbSingleton<EnemyDbMgr>.Instance.GetDbData(stageDbData.enemyList[i]);
				Character character = new Character();
				// The tens part of skinIdx picks the character and the units part picks the skin.
				// For example, skinIdx 23 gives id 2 * 1000 = 2000 and equipSkin 3 - 1 = 2. Levels
				// are stored one lower than the table values.
				character.id = charData.skinIdx / 10 * 1000;
				character.equipSkin = (charData.skinIdx % 10) - 1;
				character.powerLv = charData.powerLv - 1;
				character.hpLv = charData.hpLv - 1;
				character.criDmgLv = charData.criDmgLv - 1;
				character.criProbLv = charData.criProbLv - 1;
				character.autoSpeedLv = 0;
				character.actSkillLv = 0;
				charList.Add(character);
			}

			var playerInfo = new PlayerInfo
			{
				_winCnt = 0,
				_loseCnt = 0,
				_titleCnt = 0,
				_totalChangeCnt = 0,
				_teamName = "AI Bot " + cnt,
				_charList = charList,
				_glovesId = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(ItemParts.Gloves, stageDbData.glovesGrade).id,
				_helmetId = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(ItemParts.Helmet, stageDbData.helmetGrade).id,
				_armorId = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(ItemParts.Armor, stageDbData.armorGrade).id,
				_bootsId = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(ItemParts.Boots, stageDbData.bootsGrade).id,
				_glassesId = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(ItemParts.Glasses, stageDbData.glassesGrade).id,
				_heartItemId = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(ItemParts.Heart, stageDbData.heartGrade).id
			};

			// The point value takes playerInfo itself, so it is computed after all the item ids
			// are set.
			playerInfo._pvpPoint = ViewFunc.GetCharPvPPoint(charList, playerInfo);
			Singleton<NetworkMgr>.Instance.SavePvPInfo(playerInfo);
			cnt++;

			// The check comes after the save, so the first stage in area 6 still gets a bot before
			// the loop ends.
			if (stageDbData.area == areaMax)
			{
				break;
			}
		}
	}

	private void SetNewRevNum()
	{
		// Reads the AppData prefab that CreateSettingData loaded in Awake.
		int num = SettingMgr.Instance._appData._androidRev;
		bool isForce = SettingMgr.Instance._appData._isForce;

		Singleton<NetworkMgr>.Instance.SetNewRev(num, isForce);
	}
}
