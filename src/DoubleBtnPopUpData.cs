/*
 * Holds the texts and the two callbacks for a two-button prompt, each set once in the constructor.
 */
using UnityEngine;

public class DoubleBtnPopUpData : PopUpData
{
    public DoubleBtnPopUpData(string title, string desc, string leftBtnName, string rightBtnName, BaseCallBack leftBtnCb, BaseCallBack rightBtnCb)
    {
        _title = title;
        _desc = desc;
        _leftBtnName = leftBtnName;
        _rightBtnName = rightBtnName;
        _leftBtnCb = leftBtnCb;
        _rightBtnCb = rightBtnCb;
    }

    public string _title { get; private set; }
    public string _desc { get; private set; }
    public string _leftBtnName { get; private set; }
    public string _rightBtnName { get; private set; }
    /// <summary>
    /// Left and right callbacks are separate; DoubleBtnPopUpCtrl passes each of them nothing but
    /// Pass.
    /// </summary>
    public BaseCallBack _leftBtnCb { get; private set; }
    public BaseCallBack _rightBtnCb { get; private set; }
}
