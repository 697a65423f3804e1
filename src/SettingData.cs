/*
 * Groups serialized tuning values into one component, which SceneMgr instantiates and publishes as
 * SettingMgr._settingData. The values cover starting ids, battle timings, challenge and PvP ticket
 * rules, reward box probabilities and timed rewards. PvPData adds two lookups over its arrays. The
 * component's Update also watches the Escape key.
 */
using UnityEngine;
using System;

/// <summary>
/// Data Info
/// </summary>
[Serializable]
public class DataInfo
{
    /// <summary>
    /// TutorialMgr reads this id to find the character whose power level its conditions check.
    /// </summary>
    public int _initCharId;
    public int _initSandbagId;
    public int _invenSizeLvId;
    public int _autoGetId;
    public int _actSkillMadnessId;
    public int _actSkillAutoPunchId;
}

[Serializable]
public class BattleInfo
{
    public float _groggyTime;
    public float _skillGroggyTime;
    public float _reduceGroggyTime;
    public float _autoGetTime;
    public float _actSkillAutoGetTime;
    public float _actSkillAutoPunchSpeed;
    public float _disappearRewardBoxTime;
    public float _touchScreenDelayTime;
    public float _sandbagTalkTime;
    /// <summary>
    /// Stored as an int, unlike the float timings above it.
    /// </summary>
    public int _sandbagTalkProb;
}

[Serializable]
public class ChallengeInfo
{
    public int _ticketMaxCnt;
    public int _ticketChargeSec;
    public int _ticketBuyCash;
    public string[] _loseTalkCapIdList;
    public string[] _challengeTalkCapIdList;
    public string[] _nextTalkCapIdList;
}

[Serializable]
public class PvPReward
{
    public int _winCash;
    public int _loseCash;
}

[Serializable]
public class PvPData
{
    public int _ticketMaxCnt;
    public int _ticketChargeSec;
    public int _ticketBuyCash;
    public int[] _ticketChangeCash;
    public PvPReward[] _reward;

    /// <summary>
    /// Counts past the end reuse the last price. With {10, 20, 30}, changeCnt 1 gives 20 and
    /// changeCnt 5 gives 30. The array needs at least one entry.
    /// </summary>
    public int GetTicketChangeCash( int changeCnt )
    {
        if( changeCnt < _ticketChangeCash.Length )
        {
            return _ticketChangeCash[changeCnt];
        }
        return _ticketChangeCash[_ticketChangeCash.Length - 1];
    }

    /// <summary>
    /// The number of rounds is taken as the number of reward entries, one per round.
    /// </summary>
    public int GetPvPLastRound( )
    {
        return _reward.Length;
    }
}



[Serializable]
public class BattleEffectInfo
{
    public float _rewardBoxDropDelayTime;
    public float _warningDisappearRewardBoxEffectTime;
}

[Serializable]
public class RewardBoxProb
{
    public ItemParts _parts;
    public int _prob;
}

[Serializable]
public class TimeReward
{
    public int              prob;
    public int              cnt;
    public string           text;
    public Color            color;
}

[Serializable]
public class TimeRewardData
{
    /// <summary>
    /// Both intervals are in seconds, like the other Sec fields.
    /// </summary>
    public int              _refreshSec;
    public int              _viewRefreshSec;
    public TimeReward[]     _rewardInfo;
}

[Serializable]
public class RewardBoxGradeProb
{
    public int _grade;
    public int _prob;
}
[Serializable]
public class RewardInfo
{ 
    /// <summary>
    /// Each pair maps a box grade to its probability value.
    /// </summary>
    public RewardBoxGradeProb[] _premiumBoxGrade;
    public RewardBoxGradeProb[] _rairBoxGrade;
    public RewardBoxProb[] _rewardBoxProb;
    public TimeRewardData _timeRewardInfo;
}

public class SettingData : MonoBehaviour
{
    public DataInfo _dataInfo;
    public BattleInfo _battleInfo;
    public ChallengeInfo _challengeInfo;
    public PvPData _pvpData;
    public BattleEffectInfo _battleEffectInfo;
    public RewardInfo _rewardInfo;

    /// <summary>
    /// On Android the back button reports as KeyCode.Escape, so pressing it calls
    /// BC21ADLib.ReqADEnd while this object is active.
    /// </summary>
    void Update()
    {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                BC21ADLib.ReqADEnd();
            }
}
}
