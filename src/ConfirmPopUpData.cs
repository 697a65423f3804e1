/*
 * Holds the title, description and result callback for a one-button confirmation popup.
 */
using UnityEngine;

public class ConfirmPopUpData : PopUpData 
{
    public ConfirmPopUpData(string titleText, string descText, BaseCallBack resultCb)
    {
        _titleText = titleText;
        _descText = descText;
        _resultCb = resultCb;
    }

    public string _titleText { get; private set; }
    public string _descText { get; private set; }
    /// <summary>
    /// ConfirmPopUpCtrl calls this only with Pass.
    /// </summary>
    public BaseCallBack _resultCb { get; private set; }
}
