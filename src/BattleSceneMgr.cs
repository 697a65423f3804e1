/*
 * Boots the battle scene; FindRoot runs before CreateSettingData, which parents its prefabs under
 * the setting root.
 */
using UnityEngine;

public class BattleSceneMgr : SceneMgr
{
    void Awake()
    {
        ScreenSetting( );
    }

	void Start()
    {
        DbLoad( );
        FindRoot();
        CreateSettingData(); 
        CreateClientLogic();
    }
}
