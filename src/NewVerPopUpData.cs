/*
 * Holds whether the update is forced and the callback told when the player exits.
 */
using UnityEngine;

public class NewVerPopUpData : PopUpData
{
    public NewVerPopUpData(bool isForce, BaseCallBack resultCb)
    {
        _isForce = isForce;
        _resultCb = resultCb;
    }
    
    public bool _isForce { get; private set; }
    public BaseCallBack _resultCb { get; private set; }
}
