/*
 * Base class for scene managers. It offers setup steps that a subclass calls in order: screen
 * settings, database loading, finding the tagged roots, creating the setting prefabs and getting
 * the client logic. It also keeps one current UI screen. While enabled it listens for LvEventMgr
 * move-UI events, and each event destroys the current screen and instantiates, initialises and
 * activates the requested one under _uiRoot. SceneStartUi does the same for the first screen.
 */
using UnityEngine;

public class SceneMgr : MonoBehaviour
{
    protected GameObject _uiRoot;
    protected GameObject _settingRoot;
    protected ClientLogic _clientLogic;     //데이터 관리 클래스
    /// <summary>
    /// The one screen currently shown; it is replaced on each move event.
    /// </summary>
    UiCtrl _nowUiCtrl;

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed manager
        // from getting events.
        LvEventMgr.HandleMoveUiEvent += HandleMoveUiEvent;
    }
    
    void OnDisable()
    {
        LvEventMgr.HandleMoveUiEvent -= HandleMoveUiEvent;
    }

    void HandleMoveUiEvent( System.EventArgs eventArgs )
    {
        // Expects MoveUiEventArgs, which carry the prefab id and the data passed to Activate.
        LvEventMgr.MoveUiEventArgs args = eventArgs as LvEventMgr.MoveUiEventArgs;
        if (_nowUiCtrl != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old and new screens
            // exist together briefly.
            GameObject.Destroy(_nowUiCtrl.gameObject);
        }

        GameObject nextUiGo = PrefabFunc.InstantiatePrefab(args._moveUiId, _uiRoot);
        _nowUiCtrl = nextUiGo.GetComponent<UiCtrl>();
        _nowUiCtrl.Init();
        _nowUiCtrl.Activate(args._uiData);
    }

    /// <summary>
    /// 화면 설정
    /// </summary>
    protected void ScreenSetting()
    {
        //Android
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Fixes the screen at 720 by 1280 in windowed mode.
        Screen.SetResolution(720, 1280, false);
    }
    /// <summary>
    /// Db 
    /// </summary>
    protected void DbLoad()
    {
        // Loads each table through its DbSingleton, with CapDbMgr given the device language; the
        // returned dictionaries are not kept here.
        DbSingleton<ActSkillDbMgr>.Instance.GetDbDataDic();
        DbSingleton<CapDbMgr>.Instance.GetDbDataDic(Application.systemLanguage);
        DbSingleton<CharDbMgr>.Instance.GetDbDataDic();
        DbSingleton<EnemyDbMgr>.Instance.GetDbDataDic();
        DbSingleton<ItemDbMgr>.Instance.GetDbDataDic();
        DbSingleton<LevelDbMgr>.Instance.GetDbDataDic();
        DbSingleton<MissionDbMgr>.Instance.GetDbDataDic();
        DbSingleton<SandbagDbMgr>.Instance.GetDbDataDic();
        DbSingleton<ShopDbMgr>.Instance.GetDbDataDic();
        DbSingleton<SoundDbMgr>.Instance.GetDbDataDic();
        DbSingleton<StageDbMgr>.Instance.GetDbDataDic();
        DbSingleton<TutorialDbMgr>.Instance.GetDbDataDic();
    }

    protected void FindRoot()
    {
        // Both roots must exist as tagged objects, because CreateSettingData and the UI methods
        // parent new objects under them.
        _uiRoot = GameObject.FindWithTag("Ui");
        _settingRoot = GameObject.FindWithTag("Setting");
    }

    protected void CreateClientLogic()
    {
        // Reuses the ClientLogic that ClCtrl holds and creates and initialises a new one only when
        // ClCtrl has none.
        if (_clientLogic == null)
        {
            _clientLogic = ClCtrl.Instance.GetClientLogic();
            if (_clientLogic == null)
            {
                _clientLogic = new ClientLogic();
                _clientLogic.Init();
            }
        }
    }
    protected void CreateSettingData()
    {
        // Each setting prefab is created under _settingRoot and its component is stored on the
        // SettingMgr singleton, which other code reads. FindRoot must therefore run first.
        GameObject settingAnimDataGo = PrefabFunc.InstantiateSettingPrefab("SettingAnimData", _settingRoot);
        SettingMgr.Instance._animData = settingAnimDataGo.GetComponent<SettingAnimData>();
        GameObject colorDataGo = PrefabFunc.InstantiateSettingPrefab("SettingColorData", _settingRoot);
        SettingMgr.Instance._colorData = colorDataGo.GetComponent<SettingColorData>();
        GameObject settinTestGo = PrefabFunc.InstantiateSettingPrefab("SettingTestData", _settingRoot);
        SettingMgr.Instance._testData = settinTestGo.GetComponent<SettingTestData>();
        GameObject settingDataGo = PrefabFunc.InstantiateSettingPrefab("SettingData", _settingRoot);
        SettingMgr.Instance._settingData = settingDataGo.GetComponent<SettingData>();
        GameObject settingAppGo = PrefabFunc.InstantiateSettingPrefab("AppData", _settingRoot);
        SettingMgr.Instance._appData = settingAppGo.GetComponent<SettingAppData>();

        // Needs an object tagged PopUp that has a ToastMgr.
        PopUpMgr.Instance._toastMgr = GameObject.FindWithTag("PopUp").GetComponent<ToastMgr>();
    }

    /// <summary>
    /// Does not destroy an existing screen; it only overwrites _nowUiCtrl.
    /// </summary>
    protected void SceneStartUi( UiId startUiId, IUiData uiData = null )
    {
        GameObject startUiGo = PrefabFunc.InstantiatePrefab(startUiId, _uiRoot);
        _nowUiCtrl = startUiGo.GetComponent<UiCtrl>();
        _nowUiCtrl.Init();
        _nowUiCtrl.Activate(uiData);
    }
}
