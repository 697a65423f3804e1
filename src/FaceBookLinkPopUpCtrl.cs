/*
 * Offers two actions for a Facebook id: Save sends it through NetworkMgr.FaceBookIdChange, and
 * Load calls NetworkMgr.LoadUserInfo with it. Activate only stores FaceBookLinkPopUpData and draws
 * nothing. When the network callback arrives, each action shows a success or failure toast,
 * reports Save, Load or Error to the caller, and then closes the popup.
 */
using UnityEngine;

public class FaceBookLinkPopUpCtrl : PopUpCtrl
{
    FaceBookLinkPopUpData _popUpData;

    public override void Activate(PopUpData popUpData = null)
    {
        _popUpData = popUpData as FaceBookLinkPopUpData;
    }

    public void OnClickSave()
    {
        Singleton<NetworkMgr>.Instance.FaceBookIdChange(_popUpData._faceBookId, (LoadUserInforesult) =>
        {
            if (LoadUserInforesult == BaseCallBackResult.Pass)
            {
                PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("facebook_link_save_sucess"), ToastStatus.Positive);
                _popUpData._resultCb(FaceBookLinkResult.Save);
            }
            else if (LoadUserInforesult == BaseCallBackResult.Fail)
            {
                PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("facebook_link_save_fail"), ToastStatus.Negative);
                _popUpData._resultCb(FaceBookLinkResult.Error);
            }
            
            // Closing happens inside the network callback, so the popup stays open until the
            // request answers. A result other than Pass or Fail closes it without calling the
            // caller.
            OnClickExitBase();
        });
    }

    public void OnClickLoad()
    {
        Singleton<NetworkMgr>.Instance.LoadUserInfo(_popUpData._faceBookId, (LoadUserInforesult) =>
        {
            if (LoadUserInforesult == BaseCallBackResult.Pass)
            {
                PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("facebook_link_load_sucess"), ToastStatus.Positive);
                _popUpData._resultCb(FaceBookLinkResult.Load);
            }
            else if (LoadUserInforesult == BaseCallBackResult.Fail)
            {
                PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("facebook_link_load_fail"), ToastStatus.Negative);
                _popUpData._resultCb(FaceBookLinkResult.Error);
            }
            
            OnClickExitBase();
        });
    }
}
