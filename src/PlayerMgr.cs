/*
 * Holds the player's persistent progress values, loaded from SaveMgr in the constructor: the
 * sandbag id, currency balances, upgrade levels, sound and push settings, and active-skill
 * cooldowns. Every setter and level-up writes the changed value back to SaveMgr immediately, so
 * memory and storage stay in step after each call. Currency values are clamped at zero. Cooldowns
 * use two storage forms: an absolute end time for FirePunch and stored seconds for the other skill
 * types.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SettingSaveData
{
    public bool _isBgmOn;
    public bool _isSoundOn;
    public bool _isPushOn;

    public void Init()
    {
        // The defaults turn on background music, sound effects and push.
        _isBgmOn = true;
        _isSoundOn = true;
        _isPushOn = true;
    }
}

public class ActSkillRemainTimeData
{
    /// <summary>
    /// End time of the FirePunch cooldown as a date string; an empty value means no cooldown.
    /// </summary>
    public string onceSkillDateTime;
    /// <summary>
    /// Stored seconds for the other skills, one slot per ActSkillType, indexed by its int value.
    /// </summary>
    public List<long> skillTimeList = new List<long>();

    public void Init()
    {
        foreach (ActSkillType type in System.Enum.GetValues(typeof(ActSkillType)))
        {
            skillTimeList.Add(0);
        }
        onceSkillDateTime = string.Empty;
    }
}

public class PlayerMgr
{
    public int _sandbagId { get; private set; }
    public int _autoGetLv { get; private set; }
    public int _madnessSkillLv { get; private set; }
    public int _autoPunchLv { get; private set; }
    public long _cash { get; private set; }
    public long _coin { get; private set; }
    public SettingSaveData _settingSaveData { get; private set; }
    public ActSkillRemainTimeData _actSkillRemainTimeData { get; private set; }

    public PlayerMgr()
    {
        _sandbagId = SaveMgr.LoadSandbagId();
        _cash = SaveMgr.LoadCash();
        _coin = SaveMgr.LoadCoin();
        _autoGetLv = SaveMgr.LoadAutoGetLv();
        _madnessSkillLv = SaveMgr.LoadMadnessSkillLv();
        _autoPunchLv = SaveMgr.LoadAutoPunchLv();
        _settingSaveData = SaveMgr.LoadSettingSaveData();
        _actSkillRemainTimeData = SaveMgr.LoadActSkillRemainTimeData();

        // Test mode overrides the loaded values in memory only; nothing is written back until a
        // setter runs, and settings and cooldowns keep their saved values.
        if (SettingMgr.Instance._testData.isTestMode)
        {
            _sandbagId = SettingMgr.Instance._testData.sandbagId;
            _cash = SettingMgr.Instance._testData.cash;
            _coin = SettingMgr.Instance._testData.coin;
            _autoGetLv = SettingMgr.Instance._testData.autoGetLv;
            _madnessSkillLv = SettingMgr.Instance._testData.madnessSkillLv;
            _autoPunchLv = SettingMgr.Instance._testData.autoPunchLv;
        }
    }

    // 샌드백 레벨 설정.
    public int GetSandbagId()
    {
        return _sandbagId;
    }

    public void SetSandbagId(int sandbagId)
    {
        _sandbagId = sandbagId;
        SaveMgr.SaveSandbagId(_sandbagId);
    }

    public void SandbagLvUp()
    {
        // Increments with no upper limit checked here.
        _sandbagId++;
        SaveMgr.SaveSandbagId(_sandbagId);
    }

    // Cash 설정.
    public long GetCash()
    {
        return _cash;
    }

    public void SetCash(long cash)
    {
        _cash = cash;
        // A negative amount is clamped to zero before saving.
        _cash = (_cash >= 0) ? _cash : 0;
        SaveMgr.SaveCash(_cash);
    }

    public void CashChange(long changeCash)
    {
        _cash += changeCash;
        // For example, cash of 100 with a change of -150 becomes 0, not -50.
        _cash = (_cash >= 0) ? _cash : 0;
        SaveMgr.SaveCash(_cash);
    }

    // Coin 설정.
    public long GetCoin()
    {
        return _coin;
    }

    public void SetCoin(long coin)
    {
        _coin = coin;
        _coin = (_coin >= 0) ? _coin : 0;
        SaveMgr.SaveCoin(_coin);
    }

    public void CoinChange(long changeCoin)
    {
        _coin += changeCoin;
        _coin = (_coin >= 0) ? _coin : 0;
        SaveMgr.SaveCoin(_coin);
        // Each coin change also records the current time as the log-out time.
        SaveMgr.SaveLogOutTime(DateTime.Now);
    }

    // 자동 핸드릿 타격 레벨 설정.
    public int GetAutoGetLv()
    {
        return _autoGetLv;
    }

    public void SetAutoGetLv(int autoGetLv)
    {
        _autoGetLv = autoGetLv;
        SaveMgr.SaveAutoGetLv(_autoGetLv);
        // Setting this level also reports an analytics cohort value through the Adbrix plugin.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_3, CashUseType.AutoGetRewardBoxUpgrade.ToString()); // Adbrix Retention.
    }
    
    public void AutoGetLvUp()
    {
        _autoGetLv++;
        SaveMgr.SaveAutoGetLv(_autoGetLv);
    }

    // 광기의 힘 레벨 설정.
    public int GetMadnessSkillLv()
    {
        return _madnessSkillLv;
    }

    public void SetMadnessSkillLv(int madnessSkillLv)
    {
        _madnessSkillLv = madnessSkillLv;
        SaveMgr.SaveMadnessSkillLv(_madnessSkillLv);
    }

    public void MadnessSkillLvUp()
    {
        _madnessSkillLv++;
        SaveMgr.SaveMadnessSkillLv(_madnessSkillLv);
    }

    // 자동 펀치 레벨 설정.
    public int GetAutoPunchLv()
    {
        return _autoPunchLv;
    }

    public void SetAutoPunchLv(int autoPunchLv)
    {
        _autoPunchLv = autoPunchLv;
        SaveMgr.SaveAutoPunchLv(_autoPunchLv);
    }
    
    public void AutoPunchLvUp()
    {
        _autoPunchLv++;
        SaveMgr.SaveAutoPunchLv(_autoPunchLv);
    }

    // 사운드 설정.
    public SettingSaveData GetSettingSaveData()
    {
        return _settingSaveData;
    }

    public void SetSettingSaveData(SettingSaveData settingSaveData)
    {
        _settingSaveData = settingSaveData;
        SaveMgr.SaveSettingSaveData(_settingSaveData);
    }
    
    // 액션 스킬 시간 정보.
    public long GetActSkillRemainTime(ActSkillType actSkillType)
    {
        if (actSkillType == ActSkillType.FirePunch)
        {
            long timeRemain = 0;
            // A null or empty end time means FirePunch has no cooldown.
            if (string.IsNullOrEmpty(_actSkillRemainTimeData.onceSkillDateTime))
            {
                timeRemain = 0;
            }
            else
            {
                var parseTime = System.DateTime.Parse(_actSkillRemainTimeData.onceSkillDateTime);
                // Seconds left until the stored end time, truncated toward zero and clamped at 0;
                // an end 90.7 s ahead gives 90, and one in the past gives 0.
                timeRemain = (long)(parseTime - DateTime.Now).TotalSeconds;
                timeRemain = (timeRemain >= 0) ? timeRemain : 0;
            }

            return timeRemain;
        }
        else
        {
            // Other skills return the stored seconds unchanged; nothing here counts them down.
            return _actSkillRemainTimeData.skillTimeList[(int)actSkillType];
        }
    }

    public void SetActSkillRemainTime(ActSkillType actSkillType, long remainTime)
    {
        if (actSkillType == ActSkillType.FirePunch)
        {
            // FirePunch turns the remaining seconds into an absolute end time. It is written in
            // the current culture's default format and read back with DateTime.Parse, so both
            // steps must run under the same culture.
            _actSkillRemainTimeData.onceSkillDateTime = DateTime.Now.AddSeconds(remainTime).ToString();
        }
        else
        {
            _actSkillRemainTimeData.skillTimeList[(int)actSkillType] = remainTime;
        }

        SaveMgr.SaveActSkillRemainTimeData(_actSkillRemainTimeData);
    }
}
