using System;
using UnityEngine;

/// <summary>
/// Inspector description of one starting character for test mode.
/// </summary>
[Serializable]
public class CharForTest
{
    public bool     isExist;
    public int      id;
    public CharSkin equipSkin;
    public bool     hasSkin1;
    public bool     hasSkin2;
    public int      powerLv;
    public int      hpLv;
    public int      criDmgLv;
    public int      criProbLv;
    public int      autoSpeedLv;
    public int      actSkillLv;
}


public class SettingTestData : MonoBehaviour
{
    /// <summary>
    /// 테스트 모드인지?
    /// </summary>
    public bool isTestMode;

    /// <summary>
    /// 기본 캐릭터 정보
    /// </summary>
    public CharForTest[] testChar;

    /// <summary>
    /// Sandbag Id
    /// </summary>
    public int sandbagId;

    /// <summary>
    /// 캐시
    /// </summary>
    public long cash;

    /// <summary>
    /// 코인
    /// </summary>
    public long coin;

    /// <summary>
    /// 자동화
    /// </summary>
    public int autoGetLv;

    /// <summary>
    /// 광기 스킬
    /// </summary>
    public int madnessSkillLv;

    /// <summary>
    /// 오토 펀치
    /// </summary>
    public int autoPunchLv;

    /// <summary>
    /// Challenge Select Start Stage
    /// </summary>
    public int challengeStageId;
}
