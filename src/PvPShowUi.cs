/*
 * Serializable references for switching a PvP screen between PvP mode and end mode, with each
 * mode's object groups and the user party root position for each mode.
 */
using System;

using UnityEngine;


[Serializable]
public class PvPShowUi
{
    public GameObject[] _pvpModeUi;                 // PVPモードのUI全体
    public GameObject[] _pvpEndUi;                  // pvpEndModeのUI全体
    public GameObject _userPartyRoot;
    public Vector3 _pvpModeUserPartyRootPos;        // pvpmodeの場合のUser位置もとの位置
    public Vector3 _pvpEndUserPartyRootPos;         // pvpEndModeの場合のUser位置もとの位置
    public ChallengeCharPosInfo[] _pvpEndCharPosInfo;//チャレンジキャラ情報, pvpEndMode
}
