/*
 * Serializable groups of inspector references for a PvP selection screen: header labels for round
 * and remaining time, a party panel, and a base panel with change cost, change button, challenge
 * positions and ticket labels.
 */
using UnityEngine;
using System;

[Serializable]
public class PvPSelectTop
{
    public UILabel _pvpRoundLb;
    public UILabel _roundLb;
    public UILabel _remainTimeLb;
}

[Serializable]
public class PvPPartyInfo
{
    public GameObject _charRoot;
    public UILabel _historyLb;
    public UILabel _teamNameLb;
    public UILabel _pointLb;
    public UILabel _heartLb;
}

[Serializable]
public class PvPSelectBase
{
    public GameObject _effectRoot;
    public UILabel _changeCostLb;
    public WidgetSupport _changeBtnWidget;
    public ChallengeCharPosInfo[] _charPosInfo;     // チャレンジキャラ情報
    public UILabel _ticketCntLb;
    public UILabel _ticketTimeLb;
}
