/*
 * Holds the Facebook id and the callback that receives Save, Load or Error.
 */
using UnityEngine;

public class FaceBookLinkPopUpData : PopUpData
{
    public FaceBookLinkPopUpData(string faceBookId, FaceBookLinkCallBack resultCb)
    {
        _faceBookId = faceBookId;
        _resultCb = resultCb;
    }

    public string _faceBookId { get; private set; }
    public FaceBookLinkCallBack _resultCb { get; private set; }
}
