/*
 * Shows a two-button prompt whose title, description and button labels come from
 * DoubleBtnPopUpData, and closes after either button runs its own callback.
 */
using UnityEngine;

public class DoubleBtnPopUpCtrl : PopUpCtrl
{
    public UILabel titleLb;
    public UILabel descLb;
    public UILabel leftBtnLb;
    public UILabel rightBtnLb;

    DoubleBtnPopUpData _popUpData;

    public override void Activate(PopUpData popUpData = null)
    {
        _popUpData = popUpData as DoubleBtnPopUpData;
        UpdateUi();
    }

    void UpdateUi()
    {
        titleLb.text = _popUpData._title;
        descLb.text = _popUpData._desc;
        leftBtnLb.text = _popUpData._leftBtnName;
        rightBtnLb.text = _popUpData._rightBtnName;
    }

    public void OnClickLeftBtn()
    {
        // Both buttons report Pass, so the caller can tell the choice apart only by which callback
        // fires.
        _popUpData._leftBtnCb(BaseCallBackResult.Pass);

        OnClickExitBase();
    }

    public void OnClickRightBtn()
    {
        _popUpData._rightBtnCb(BaseCallBackResult.Pass);

        OnClickExitBase();
    }
}
