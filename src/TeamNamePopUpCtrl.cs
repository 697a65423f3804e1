/*
 * Collects a team name. Activate picks the character limit by device language and shows the
 * allowed range. OnChange removes line breaks. Confirm checks the length locally, then asks the
 * server whether the name already exists. On Pass it opens the confirm popup, whose callback saves
 * the name, opens the new-PvP message, reports Confirm to the caller and destroys this popup. Exit
 * reports Cancel.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class TeamNamePopUpCtrl : PopUpCtrl {
    [SerializeField]
    public UIInput _uiInput = null;

    [SerializeField]
    public UILabel _descLb = null;

    [SerializeField]
    public GameObject _teamGo = null;

    [SerializeField]
    public int _minLength = 0;

    [SerializeField]
    public int _maxLength = 0;

    [SerializeField]
    public int _maxLengthBase = 0;

    /// <summary>
    /// Limit in effect after Activate; the length check and the error caption both use it rather
    /// than the serialized fields.
    /// </summary>
    private int maxLength = 0;

    private TeamNamePopUpData _popUpData = null;

    public override void Activate(PopUpData popUpData = null) {
        _popUpData = popUpData as TeamNamePopUpData;
        // An English device uses _maxLengthBase, and every other language uses _maxLength.
        if(Application.systemLanguage == SystemLanguage.English) {
            maxLength = _maxLengthBase;
        } else {
            maxLength = _maxLength;
        }
        _uiInput.characterLimit = maxLength;
        _descLb.text = CapDbMgr.GetCap("team_name_desc3", _minLength, maxLength);
    }

    public void OnChange() {
        if(_uiInput.value.Contains("\n")) {
            // Strips line breaks from the input, a CRLF pair as a whole.
            _uiInput.value = Regex.Replace(_uiInput.value, "\r?\n", string.Empty);
        }
    }

    public void OnClickConfirm() {
        // Length counts UTF-16 code units. With a minimum of 2 and a maximum of 8, a 9-character
        // name is rejected before any network call.
        if((_uiInput.value.Length < _minLength)
            || (_uiInput.value.Length > maxLength)) {
            PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("team_name_error_length", _minLength, maxLength), ToastStatus.Negative);
            return;
        }
        Singleton<NetworkMgr>.Instance.IsTeamNameExist(_uiInput.value, delegate (BaseCallBackResult result) {
            if(result == BaseCallBackResult.Pass) {
                TeamNameConfirmPopUp();
            } else if(result == BaseCallBackResult.Fail) {
                PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("team_name_exist"), ToastStatus.Negative);
            }
        });
    }

    public void OnClickExit() {
        _popUpData._resultCb(PopUpResult.Cancel);
        Destroy(gameObject);
    }

    private void TeamNameConfirmPopUp() {
        PopUpMgr.Instance.SendToPopUp(PopUpId.TeamNameConfirmPopUp, new TeamNameConfirmPopUpData(_uiInput.value, delegate () {
            // Reads the input when the player confirms, not when the confirm popup opened.
            ClCtrl.Instance.TeamNameSave(_uiInput.value);
            PopUpMgr.Instance.SendToPopUp(PopUpId.PvPMsgPopUp, new PvPMsgPopUpData(PvPMsgType.NewPvP));
            _popUpData._resultCb(PopUpResult.Confirm);
            Destroy(gameObject);
        }));
    }
}

public class TeamNamePopUpData : PopUpData {
    public PopUpResultCallBack _resultCb;

    public TeamNamePopUpData(PopUpResultCallBack resultCb) {
        this._resultCb = resultCb;
    }
}
