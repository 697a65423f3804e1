/// <summary>
/// Tracks mission progress on top of a MissionInfo loaded from SaveMgr at construction.
/// GetProgressValue computes progress on demand, either from live player data for stat missions or
/// from the stored MissionValue counters. IsMissionComplete compares that progress with the goal of
/// the current mission id in MissionDbMgr. MissionComplete pays the reward, advances the type to
/// the next id in its chain or ends the chain, and writes the entry back. Every change saves the
/// whole MissionInfo and then sends the mission-status event so listeners can re-check.
/// </summary>
public class MissionMgr
{
    private MissionInfo _missionInfo;

    public MissionMgr()
    {
        // The loaded object is used directly, and the other methods dereference it, so the load
        // must return an instance.
        _missionInfo = SaveMgr.LoadMissionInfo();
    }

    public MissionInfo GetMissionInfo()
    {
        return _missionInfo;
    }

    public void SetMissionInfo(MissionInfo missionInfo)
    {
        _missionInfo = missionInfo;
        // Replacing the info also saves it immediately.
        SaveMgr.SaveMissionInfo(_missionInfo);
    }

    public MissionData GetMissionData(MissionType type)
    {
        // Linear search by type where the first match wins; a type with no entry returns null, so
        // the callers below require the type to be present in the list.
        for (int missionNo = 0; missionNo < _missionInfo._missionList.Count; missionNo++)
        {
            if (_missionInfo._missionList[missionNo]._type == type)
            {
                return _missionInfo._missionList[missionNo];
            }
        }
        return null;
    }

    public void MissionComplete(MissionType type)
    {
        MissionData missionData = GetMissionData(type);
        // The reward and the successor id both come from the DB row of the mission's current id.
        MissionDbData missionDbData = DbSingleton<MissionDbMgr>.Instance.GetDbData(type, missionData._id);
        ClCtrl.Instance.CashChange(missionDbData.reward);

        // A positive nextMissionId moves the type to the next mission in its chain and keeps it
        // Going; zero or less marks the chain finished. For example, id 3 with nextMissionId 4
        // becomes id 4, while id 9 with nextMissionId 0 stays at 9 and turns End.
        if (missionDbData.nextMissionId > 0)
        {
            missionData._id = missionDbData.nextMissionId;
        }
        else
        {
            missionData._status = MissionStatus.End;
        }

        // Writes back, saves and notifies; the entry is the same object already in the list, so
        // the replace step changes nothing in memory.
        SetMissionData(missionData);
    }

    // 미션 완료.
    public bool IsMissionComplete(MissionType type)
    {
        MissionData missionData = GetMissionData(type);
        MissionDbData missionDbData = DbSingleton<MissionDbMgr>.Instance.GetDbData(type, missionData._id);
        int progressValue = GetProgressValue(type);

        // Reaching or passing the goal counts, so goal 100 with progress 120 is complete.
        bool isComplete = (missionDbData.goal <= progressValue) ? true : false;
        // An ended chain never reports complete, even though the goal of its last row stays met.
        isComplete = (missionData._status != MissionStatus.End) ? isComplete : false;
        return isComplete;
    }

    // 미션 진행 값.
    public int GetProgressValue(MissionType type)
    {
        MissionData missionData = GetMissionData(type);

        // Types with no branch below keep 0 as their progress.
        int progressValue = 0;
        if (missionData._type == MissionType.CharBestPower ||
            missionData._type == MissionType.CharTotalPower ||
            missionData._type == MissionType.CharMaxHp ||
            missionData._type == MissionType.CharTotalHp)
        {
            var charList = ClCtrl.Instance.GetCharList();
            int charBestPower = 0;
            int charTotalPower = 0;
            int charMaxHp = 0;
            int charTotalHp = 0;

            // One pass over all owned characters builds all four aggregates, and only the one
            // matching the mission type is used. For example, powers 30 and 50 give a best of 50
            // and a total of 80.
            for (int charNo = 0; charNo < charList.Count; charNo++)
            {
                var charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(charList[charNo].id);
                int charPower = charList[charNo].GetPowerStat();
                // HP is not stored on the character; it is the level-table value for the
                // character's hpLvId row at its current hpLv.
                int charHp = DbSingleton<LevelDbMgr>.Instance.GetValue(charDbData.hpLvId, charList[charNo].hpLv);

                charTotalPower += charPower;
                charTotalHp += charHp;
                charBestPower = (charBestPower < charPower) ? charPower : charBestPower;
                charMaxHp = (charMaxHp < charHp) ? charHp : charMaxHp;
            }

            if (missionData._type == MissionType.CharBestPower)
            {
                progressValue = charBestPower;
            }
            else if (missionData._type == MissionType.CharTotalPower)
            {
                progressValue = charTotalPower;
            }
            else if (missionData._type == MissionType.CharMaxHp)
            {
                progressValue = charMaxHp;
            }
            else if (missionData._type == MissionType.CharTotalHp)
            {
                progressValue = charTotalHp;
            }
        }
        else if (missionData._type == MissionType.SandbagLv)
        {
            // Sandbag missions use the current sandbag id itself as the progress figure.
            progressValue = ClCtrl.Instance.GetSandbagId();
        }
        else if (missionData._type == MissionType.DestroySandbag)
        {
            progressValue = _missionInfo._missionValue._destroySandbagCnt;
        }
        else if (missionData._type == MissionType.ActSkillUseK)
        {
            // Each skill-use mission reads the use counter of one ActSkillType from MissionValue.
            progressValue = _missionInfo._missionValue.GetActSkillUseCnt(ActSkillType.FirePunch);
        }
        else if (missionData._type == MissionType.ActSkillUseMask)
        {
            progressValue = _missionInfo._missionValue.GetActSkillUseCnt(ActSkillType.BigMask);
        }
        else if (missionData._type == MissionType.ActSkillUseBeat)
        {
            progressValue = _missionInfo._missionValue.GetActSkillUseCnt(ActSkillType.BeatPop);
        }
        else if (missionData._type == MissionType.ActSkillUseBoom)
        {
            progressValue = _missionInfo._missionValue.GetActSkillUseCnt(ActSkillType.ShoulderBoom);
        }
        else if (missionData._type == MissionType.ActSkillUseJelly)
        {
            progressValue = _missionInfo._missionValue.GetActSkillUseCnt(ActSkillType.ShadowPunch);
        }
        else if (missionData._type == MissionType.ActSkillUseMadness)
        {
            progressValue = _missionInfo._missionValue.GetActSkillUseCnt(ActSkillType.MadnessMode);
        }
        else if (missionData._type == MissionType.AutoPunchLv)
        {
            progressValue = _missionInfo._missionValue.GetActSkillUseCnt(ActSkillType.AutoPunch);
        }
        else if (missionData._type == MissionType.HeartLv)
        {
            // Progress is the grade of the item equipped in the Heart slot, looked up in the item
            // DB.
            int equipHeartId = ClCtrl.Instance.GetEquipItemId(ItemParts.Heart);
            var itemDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(equipHeartId);
            progressValue = itemDbData.grade;
        }
        else if (missionData._type == MissionType.ChallengeWinCount)
        {
            progressValue = _missionInfo._missionValue._challengeClearCnt;
        }
        else if (missionData._type == MissionType.PvPWinCount)
        {
            var pvpInfo = ClCtrl.Instance.GetPvPInfo();
            progressValue = pvpInfo._winCnt;
        }
        else if (missionData._type == MissionType.TitleCount)
        {
            var historyInfo = ClCtrl.Instance.GetChallengeHistory();
            // Progress is the number of entries in the challenge history list.
            progressValue = historyInfo._list.Count;
        }

        return progressValue;
    }

    // 미션 제목
    public string GetMissionTitleName(MissionType type)
    {
        // Maps the type to a caption key, which is then resolved through CapDbMgr.
        string missionTitleId = string.Empty;
        if (type == MissionType.CharBestPower)
        {
            missionTitleId = "mission_name_max_power";
        }
        else if (type == MissionType.CharTotalPower)
        {
            missionTitleId = "mission_name_total_power";
        }
        else if (type == MissionType.CharMaxHp)
        {
            missionTitleId = "mission_name_max_hp";
        }
        else if (type == MissionType.CharTotalHp)
        {
            missionTitleId = "mission_name_total_hp";
        }
        else if (type == MissionType.SandbagLv)
        {
            missionTitleId = "mission_name_sandbag_up";
        }
        else if (type == MissionType.DestroySandbag)
        {
            missionTitleId = "mission_name_destory_sandbag";
        }
        else if (type == MissionType.ActSkillUseK)
        {
            missionTitleId = "mission_name_act_skill_use_k";
        }
        else if (type == MissionType.ActSkillUseMask)
        {
            missionTitleId = "mission_name_act_skill_use_mask";
        }
        else if (type == MissionType.ActSkillUseBeat)
        {
            missionTitleId = "mission_name_act_skill_use_beat";
        }
        else if (type == MissionType.ActSkillUseBoom)
        {
            missionTitleId = "mission_name_act_skill_use_boom";
        }
        else if (type == MissionType.ActSkillUseJelly)
        {
            missionTitleId = "mission_name_act_skill_use_jelly";
        }
        else if (type == MissionType.ActSkillUseMadness)
        {
            missionTitleId = "mission_name_act_skill_use_madness";
        }
        else if (type == MissionType.AutoPunchLv)
        {
            missionTitleId = "mission_name_act_skill_use_auto";
        }
        else if (type == MissionType.HeartLv)
        {
            missionTitleId = "mission_name_heart_lv_up";
        }
        else if (type == MissionType.ChallengeWinCount)
        {
            missionTitleId = "mission_name_challenge_win_count";
        }
        else if (type == MissionType.PvPWinCount)
        {
            missionTitleId = "mission_name_pvp_win_count";
        }
        else if (type == MissionType.TitleCount)
        {
            missionTitleId = "mission_name_title_count";
        }

        return CapDbMgr.GetCap(missionTitleId);
    }

    // 미션 진행 정보.
    public void ActSkillUseCntUp(ActSkillType type, int count)
    {
        // Each counter change is saved at once and then announced, so mission-status listeners
        // read the updated value.
        _missionInfo._missionValue.ActSkillUse(type, count);
        SaveMgr.SaveMissionInfo(_missionInfo);
        LvEventMgr.SendMissionStatusChangeEvent();
    }

    public void DestroySandbagCntUp()
    {
        // Adds exactly one per call.
        _missionInfo._missionValue._destroySandbagCnt++;
        SaveMgr.SaveMissionInfo(_missionInfo);
        LvEventMgr.SendMissionStatusChangeEvent();
    }

    public void ChallengeStageCntUp()
    {
        _missionInfo._missionValue._challengeClearCnt++;
        SaveMgr.SaveMissionInfo(_missionInfo);
        LvEventMgr.SendMissionStatusChangeEvent();
    }

    private void SetMissionData(MissionData missionData)
    {
        // Replaces the first list entry with the same type; if none matches, the list is
        // unchanged, but the save and the event still happen.
        for (int missionNo = 0; missionNo < _missionInfo._missionList.Count; missionNo++)
        {
            if (_missionInfo._missionList[missionNo]._type == missionData._type)
            {
                _missionInfo._missionList[missionNo] = missionData;
                break;
            }
        }

        SaveMgr.SaveMissionInfo(_missionInfo);
        LvEventMgr.SendMissionStatusChangeEvent();
    }
}
