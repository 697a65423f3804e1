/*
 * Holds which PvP or challenge notice to show.
 */
using UnityEngine;

public class PvPMsgPopUpData : PopUpData
{
    public PvPMsgPopUpData(PvPMsgType pvpMsgType)
    {
        _pvpMsgType = pvpMsgType;
    }
    
    public PvPMsgType _pvpMsgType { get; private set; }
}
