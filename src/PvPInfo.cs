/*
 * Saved PvP state whose rounds roll over daily at 02:00 local time, with RoundEndTimeCalc as the
 * reset point; PlayerInfo and PvPRankInfo carry ranking data.
 */
using System.Collections.Generic;
using System;

public class PvPInfo
{
    public string _teamName;
    public int _pvpRound;
    public int _winCnt;
    public int _loseCnt;
    public int _round;
    public int _changeCnt;
    public int _totalChangeCnt;
    public long _pvpPoint;
    public string _roundEndTime;
    public bool _showMsg;
    public List<string> _exceptList = new List<string>();

    public DateTime RoundEndTime
    {
        get
        {
            // Parsed from the stored string on every read, using the current culture.
            return DateTime.Parse(_roundEndTime);
        }
    }

    public void Init()
    {
        _teamName = string.Empty;
        _pvpRound = 0;
        _winCnt = 0;
        _loseCnt = 0;
        _round = 1;
        _changeCnt = 0;
        _totalChangeCnt = 0;
        _showMsg = false;
        _pvpPoint = ViewFunc.GetCharPvPPoint();
        // Setting the end a day in the past forces the following RoundEndTimeCalc to roll over, so
        // a new record starts with _pvpRound at 1.
        _roundEndTime = DateTime.Now.AddDays(-1.0).ToString();
        RoundEndTimeCalc();
    }

    public void RoundEndTimeCalc()
    {
        var nowTime = DateTime.Now;
        // Nothing changes while the current round's end is still ahead.
        if (RoundEndTime > nowTime)
        {
            return;
        }

        // Picks the next 02:00: at 14:30 the end becomes tomorrow at 02:00, and at 01:15 it
        // becomes today at 02:00.
        if (nowTime.Hour >= 2)
        {
            var nextTime = nowTime.AddDays(1);
            _roundEndTime = new DateTime(nextTime.Year, nextTime.Month, nextTime.Day, 2, 0, 0).ToString();
        }
        else
        {
            _roundEndTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 2, 0, 0).ToString();
        }

        _pvpPoint = ViewFunc.GetCharPvPPoint();
        _pvpRound++;
        _round = 1;
        _changeCnt = 0;
        _showMsg = false;
        // Clearing the list and then adding the team name leaves the player's own team as the only
        // excluded entry for the new round.
        _exceptList.Clear();
        _exceptList.Add(_teamName);
        SaveMgr.ResetNowPvPEnemy();
    }
}

public class PlayerInfo
{
    public long _pvpPoint;
    public int _winCnt;
    public int _loseCnt;
    public int _titleCnt;
    public int _totalChangeCnt;
    public int _glovesId;
    public int _helmetId;
    public int _armorId;
    public int _bootsId;
    public int _glassesId;
    public int _heartItemId;
    public string _teamName;
    public List<Character> _charList;
}

public class PvPRankInfo
{
    public int _myRank;
    public List<PlayerInfo> _rankList = new List<PlayerInfo>();
}
