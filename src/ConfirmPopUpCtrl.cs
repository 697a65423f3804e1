/*
 * Shows a title and description from ConfirmPopUpData with a single confirm button, which reports
 * Pass to the caller's callback and then destroys the popup.
 */
using UnityEngine;

public class ConfirmPopUpCtrl : PopUpCtrl
{
    public UILabel _titleLb;
    public UILabel _descLb;

    ConfirmPopUpData _popUpData;

    public override void Activate(PopUpData popUpData = null)
    {
        _popUpData = popUpData as ConfirmPopUpData;
        UpdateUi();
    }

    void UpdateUi()
    {
        _titleLb.text = _popUpData._titleText;
        _descLb.text = _popUpData._descText;
    }

    // Btn
    public void OnClickConfirm()
    {
        _popUpData._resultCb(BaseCallBackResult.Pass);

        OnClickExitBase();
    }
}
