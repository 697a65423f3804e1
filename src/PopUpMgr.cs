/*
 * Lazily created singleton that spawns pop-up prefabs under the scene object tagged "PopUp",
 * caching that root and a single reused connecting pop-up.
 */
using UnityEngine;

public class PopUpMgr
{
    public ToastMgr _toastMgr { get; set; }

    private GameObject _rootGo;
    private GameObject _connectingGo;

    private static PopUpMgr _instance;
    public static PopUpMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PopUpMgr();
            }
            return _instance;
        }
    }

    public void Reset()
    {
        // The next Instance access builds a fresh manager with no cached root, connecting pop-up
        // or toast manager.
        _instance = null;
    }

    public void SendToastMsg(string msg, ToastStatus status)
    {
        // _toastMgr must be assigned before this is called.
        _toastMgr.SendToastMsg(msg, status);
    }

    public void SendToPopUp(PopUpId popUpId, PopUpData popUpData = null)
    {
        if (_rootGo == null)
        {
            // Looked up once and then cached; FindWithTag only finds an active tagged object.
            _rootGo = GameObject.FindWithTag("PopUp");
        }

        GameObject popUpGo = PrefabFunc.InstantiatePrefab(popUpId, _rootGo);
        var popUpCtrl = popUpGo.GetComponent<PopUpCtrl>();
        // Init runs before Activate receives the data.
        popUpCtrl.Init();
        popUpCtrl.Activate(popUpData);
    }

    public void ActiveConnectPopUp(bool isActive)
    {
        if (_rootGo == null)
        {
            _rootGo = GameObject.FindWithTag("PopUp");
        }

        if (_connectingGo == null)
        {
            // Built once on first use; after that it is only shown or hidden.
            _connectingGo = PrefabFunc.InstantiatePrefab(PopUpId.ConnectingPopUp, _rootGo);
        }

        NGUITools.SetActive(_connectingGo, isActive);
    }
}
