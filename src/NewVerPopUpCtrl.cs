/*
 * Announces a newer app version; a forced update hides the exit button. The move button opens the
 * store page without closing, and exit reports Fail to the caller before closing.
 */
using UnityEngine;

public class NewVerPopUpCtrl : PopUpCtrl
{
    public GameObject _exitBtn;
    
    NewVerPopUpData _popUpData;

    public override void Activate(PopUpData popUpData = null)
    {
        _popUpData = popUpData as NewVerPopUpData;
        UpdateUi();
    }
    
    void UpdateUi()
    {
        NGUITools.SetActive(_exitBtn, _popUpData._isForce == false);
    }
    
    // Btn
    public void OnClickMove()
    {
        Application.OpenURL("market://details?id=com.dalrovan.fighter");
    }

    public void OnClickExit()
    {
        _popUpData._resultCb(BaseCallBackResult.Fail);
        
        OnClickExitBase();
    }
}
