/*
 * A lazily created singleton that holds the scene's setting components, so any code can reach them
 * through SettingMgr.Instance. SceneMgr.CreateSettingData fills the properties, and they stay null
 * until it runs.
 */
using UnityEngine;

public class SettingMgr
{
    static SettingMgr _instance;

    public SettingData _settingData
    {
        get;
        set;
    }

    /// <summary>
    /// 에니메이션 관련 설정
    /// </summary>
    public SettingAnimData _animData
    {
        get;
        set;
    }

    /// <summary>
    /// 테스트용 설정
    /// </summary>
    public SettingTestData _testData
    {
        get;
        set;
    }

    /// <summary>
    /// 색상 관련
    /// </summary>
    public SettingColorData _colorData
    {
        get;
        set;
    }

    public SettingAppData _appData
    {
        get;
        set;
    }

    public static SettingMgr Instance
    {
        get
        {
            // The instance is made on first access and then kept in a static field.
            if (_instance == null)
            {
                _instance = new SettingMgr();
            }

            return _instance;
        }
    }
}
