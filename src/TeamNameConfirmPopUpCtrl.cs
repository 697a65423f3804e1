/*
 * Asks the player to confirm a chosen team name. The name is inserted into a caption, and on
 * confirm the caller's callback runs before the popup closes through OnClickExitBase.
 */
using UnityEngine;

public class TeamNameConfirmPopUpCtrl : PopUpCtrl {
    [SerializeField]
    public UILabel _teamNameLb = null;

    private TeamNameConfirmPopUpData _popUpData = null;

    public override void Activate(PopUpData popUpData = null) {
        _popUpData = popUpData as TeamNameConfirmPopUpData;
        UpdateUi();
    }

    private void UpdateUi() {
        _teamNameLb.text = CapDbMgr.GetCap("area_round_name", _popUpData._teamName);
    }

    public void OnClickConfirm() {
        // The callback runs before this popup exits, so whatever it opens or saves happens first.
        _popUpData._confirmCb.Invoke();
        OnClickExitBase();
    }
}

public class TeamNameConfirmPopUpData : PopUpData {
    public string _teamName;
    public EventDelegate.Callback _confirmCb;

    public TeamNameConfirmPopUpData(string teamName, EventDelegate.Callback confirmCb) {
        this._teamName = teamName;
        this._confirmCb = confirmCb;
    }
}
