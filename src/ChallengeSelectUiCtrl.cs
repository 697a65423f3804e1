using System;
using UnityEngine;

/// <summary>
/// 챌린지 선택 Ui 정보
/// </summary>
[Serializable]
public class ChallengeSelectInfo
{
    public UILabel _areaNameLb;       // 지역 Lb
    public UILabel _roundNameLb;      // 라운드명 Lb
    public UILabel _teamNameLb;     // 팀명 Lb
    public UILabel _userHeartLb;      // 유저 하트 Lb
    public UILabel _userPointLb;      // 유저 포인트 Lb
    public UILabel _pointLb;          // 포인트 Lb
    public UILabel _heartLb;          // 하트 Lb
    public UILabel _ticketCntLb;      // 티켓 수 Lb
    public UILabel _ticketTimeLb;     // 티켓 시간 Lb
    public UILabel _talkLb;           // 대사 Lb
    public GameObject _talkGo;        // 대사 Go
    public WidgetSupport _startBtnWidget;   // 시작 버튼
}

/// <summary>
/// 챌린지 캐릭터 위치 정보
/// </summary>
[Serializable]
public class ChallengeCharPosInfo
{
    /// <summary>
    /// Index i is the slot for the i-th party member, so a layout for n members needs at least n
    /// entries.
    /// </summary>
    public Vector3[] _charPos;    // 캐릭터 좌표
}

/// <summary>
/// 챌린지 캐릭터 크기 정보
/// </summary>
[Serializable]
public class ChallengeCharScaleInfo
{
    /// <summary>
    /// Read in parallel with _charPos, so both arrays need the same size for each party size.
    /// </summary>
    public Vector3[] _charScale;    // 캐릭터 크기
}

/// <summary>
/// 챌린지 캐릭터 루트
/// </summary>
[Serializable]
public class ChallengeSelectPartyRoot
{
    public GameObject _rootGo;
    public TweenPosition _tweenPosition;
    public TweenScale _tweenScale;
}

/// <summary>
/// 챌린지 선택 캐릭터 정보
/// </summary>
[Serializable]
public class ChallengeSelectPartyInfo
{
    public float _partyPaddingX;
    public Vector3 _partyScalePadding;
    public TweenPosition _winTweenPos;
    public ChallengeSelectPartyRoot[] _partyRoot;
    /// <summary>
    /// Indexed by party size minus one, like the battle screen layouts.
    /// </summary>
    public ChallengeCharPosInfo[] _charPosInfo;
}
