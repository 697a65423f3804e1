/*
 * Persistent mission state: one MissionData entry per MissionType holding its current mission id
 * and status, plus MissionValue counters that the mission checks read as progress.
 */
using System.Collections.Generic;

public class MissionData
{
    public MissionType _type;
    public MissionStatus _status;
    public int _id;
}

public class MissionValue
{
    public int _destroySandbagCnt;
    public int _challengeClearCnt;
    /// <summary>
    /// One slot per ActSkillType, indexed by the enum's int value; MissionInfo.Init fills it with
    /// zeros, and an index beyond the list throws.
    /// </summary>
    public List<int> _actSkillCnt = new List<int>();

    public void ActSkillUse(ActSkillType type, int count)
    {
        _actSkillCnt[(int)type] += count;
    }

    public int GetActSkillUseCnt(ActSkillType type)
    {
        return _actSkillCnt[(int)type];
    }
}

public class MissionInfo
{
    public List<MissionData> _missionList = new List<MissionData>();
    public MissionValue _missionValue = new MissionValue();

    public void Init()
    {
        // Init only appends, so it expects a new instance with empty lists; each mission starts as
        // Going at the id the mission DB returns as the first for its type.
        foreach (MissionType type in System.Enum.GetValues(typeof(MissionType)))
        {
            var data = new MissionData
            {
                _type = type,
                _status = MissionStatus.Going,
                _id = DbSingleton<MissionDbMgr>.Instance.GetInitId(type),
            };
            _missionList.Add(data);
        }

        foreach (ActSkillType type in System.Enum.GetValues(typeof(ActSkillType)))
        {
            _missionValue._actSkillCnt.Add(0);
        }
        _missionValue._destroySandbagCnt = 0;
        _missionValue._challengeClearCnt = 0;
    }
}
