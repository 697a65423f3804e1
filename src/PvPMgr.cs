/*
 * Keeps the player's PvP state and ticket count, loading them from SaveMgr and writing each change
 * back, and drives enemy search, round results and ticket charging. Ticket info is loaded in the
 * constructor. PvP info is loaded only on the first GetPvPInfo call, so GetPvPInfo or SetPvPInfo
 * must run before the methods that read _pvpInfo directly. The current enemy is cached through
 * SaveMgr. Each found enemy's team name joins _exceptList and is saved, so later searches skip it.
 * PvPStart spends a ticket and resets the change count; PvPEnd pays the round reward and advances
 * the round or keeps it.
 */
using System;
using UnityEngine;

public class PvPMgr
{
    private PvPInfo _pvpInfo;

    private PvPTicketInfo _pvpTicketInfo;

    public PvPMgr()
    {
        _pvpTicketInfo = SaveMgr.LoadPvPTicketInfo();
    }

    #region PvP Info

    public PvPInfo GetPvPInfo()
    {
        if( _pvpInfo == null )
        {
            _pvpInfo = SaveMgr.LoadPvPInfo();
        }

        // RoundEndTimeCalc runs on every call, on both a freshly loaded and a cached object,
        // before the object is returned.
        _pvpInfo.RoundEndTimeCalc();

        return _pvpInfo;
    }

    public void SetPvPInfo( PvPInfo pvpInfo )
    {
        _pvpInfo = pvpInfo;
        // Replaces the cached object and persists it at once, so later getters return this
        // instance.
        SaveMgr.SavePvPInfo( _pvpInfo );
    }

    public PvPTicketInfo GetPvPTicketInfo()
    {
        return _pvpTicketInfo;
    }

    #endregion

    #region Enemy

    public void GetPvPEnemy( PvPEnemyCallBack resultCb )
    {
        // A saved enemy is returned without a network call, so the same opponent comes back until
        // PvPEnemyChange or a non-final win in PvPEnd resets it.
        PlayerInfo enemyInfo = SaveMgr.LoadNowPvPEnemy();

        if( enemyInfo == null )
        {
            // Round 1 searches with GetPvPEnemyFirst and Less; later rounds use GetPvPEnemy with
            // Grater. Both search from the player's own points.
            if( _pvpInfo._round > 1 )
            {
                Singleton<NetworkMgr>.Instance.GetPvPEnemy( _pvpInfo._pvpPoint, _pvpInfo._exceptList, PvPPointTarget.Grater, ( result ) =>
                {
                // On a null result nothing is saved, and the callback still receives null.
                if( result != null )
                    {
                        _pvpInfo._exceptList.Add( result._teamName );
                        SaveMgr.SavePvPInfo( _pvpInfo );
                        SaveMgr.SaveNowPvPEnemy( result );
                    }
                    resultCb( result ); }
                );
            }
            else
            {
                Singleton<NetworkMgr>.Instance.GetPvPEnemyFirst( _pvpInfo._pvpPoint, _pvpInfo._exceptList, PvPPointTarget.Less, ( result ) =>
                {
                    if( result != null )
                    {
                        _pvpInfo._exceptList.Add( result._teamName );
                        SaveMgr.SavePvPInfo( _pvpInfo );
                        SaveMgr.SaveNowPvPEnemy( result );
                    }
                    resultCb( result ); }
                );
            }
        }
        else
        {
            resultCb( enemyInfo );
        }
    }

    public void PvPEnemyChange( PvPEnemyCallBack resultCb )
    {
        // The cost is looked up before _changeCnt is incremented, so the first change after
        // PvPStart is priced at count 0.
        int changeCash = SettingMgr.Instance._settingData._pvpData.GetTicketChangeCash( _pvpInfo._changeCnt );
        // Cash is taken before the search, so it is spent even when the search returns null.
        ClCtrl.Instance.CashChange( -changeCash );

        _pvpInfo._changeCnt++;
        _pvpInfo._totalChangeCnt++;
        // Read before the reset below; the next search is based on the old enemy's points, or the
        // player's when no enemy is saved, as after a new round.
        PlayerInfo nowEnemy = SaveMgr.LoadNowPvPEnemy();
        long pvpPoint = nowEnemy != null ? nowEnemy._pvpPoint : _pvpInfo._pvpPoint;

        SaveMgr.SavePvPInfo( _pvpInfo );
        // Because the saved enemy is cleared before the search, a null result leaves no enemy
        // saved, and the next GetPvPEnemy searches again.
        SaveMgr.ResetNowPvPEnemy();

        Singleton<NetworkMgr>.Instance.GetPvPEnemy( pvpPoint, _pvpInfo._exceptList, PvPPointTarget.Less, ( result ) =>
        {
            if( result != null )
            {
                _pvpInfo._exceptList.Add( result._teamName );
                SaveMgr.SavePvPInfo( _pvpInfo );
                SaveMgr.SaveNowPvPEnemy( result );
            }
            resultCb( result );
        }
        );
    }

    #endregion

    #region Rank

    public void GetPvPRankInfo( PvPRankingType type, PvPRankInfoCallBack resultCb )
    {
        Singleton<NetworkMgr>.Instance.GetRankInfo( type, ( result ) =>
        {
            resultCb( result );
        }
        );
    }

    #endregion

    #region Start End

    public void PvPStart()
    {
        // Resetting _changeCnt each match makes the enemy change cost in PvPEnemyChange start
        // again from count 0.
        _pvpInfo._changeCnt = 0;
        // Spends one ticket; if the count was at the maximum, PvPTicketChange also restarts the
        // charge timer.
        PvPTicketChange( ( -1 ) );
    }

    public void PvPEnd( Result result, int powerPoint )
    {
        int cashRewareValue = 0;

        if( result == Result.Win )
        {
            int lastRound = SettingMgr.Instance._settingData._pvpData.GetPvPLastRound();

            // _round is 1-based, so round 1 reads _reward[0]. Winning round 1 pays
            // _reward[0]._winCash and moves on to round 2.
            cashRewareValue = SettingMgr.Instance._settingData._pvpData._reward[_pvpInfo._round - 1]._winCash;
            _pvpInfo._round++;
            _pvpInfo._winCnt++;

            // On winning the last round a history entry is written and the enemy is kept; any
            // other win clears the enemy so the next round fetches a new one.
            if( _pvpInfo._round > lastRound )
            {
                ChallengeHistoryItem item = new ChallengeHistoryItem {
                _dateTime = DateTime.Now,
                _titleDesc = CapDbMgr.GetCap( "pvp_history_desc",  _pvpInfo._pvpRound ),
                _totalPoint = powerPoint
                };

                ClCtrl.Instance.AddChallengeHistory( item );
            }
            else
            {
                SaveMgr.ResetNowPvPEnemy();
            }
        }
        else
        {
            // A loss pays the current round's _loseCash and leaves both _round and the saved enemy
            // unchanged, so the next GetPvPEnemy returns the same opponent.
            cashRewareValue = SettingMgr.Instance._settingData._pvpData._reward[_pvpInfo._round - 1]._loseCash;
            _pvpInfo._loseCnt++;
        }

        ClCtrl.Instance.CashChange( cashRewareValue );

        SaveMgr.SavePvPInfo( _pvpInfo );
    }

    #endregion

    #region PvP Ticket

    public void PvPTicketChange( int changeTicket )
    {
        // Zero changes nothing; PvPTicketCalc passes 0 when less than one charge period has
        // elapsed.
        if( changeTicket == 0 )
        {
            return;
        }

        // The charge timer restarts when a ticket is spent from a full count or when exactly one
        // is added. For example, with max 5, count 5 and change -1, the timer is set to now and
        // the count becomes 4.
        if( ( changeTicket < 0 && IsPvPTicketMax() ) || changeTicket == 1 )
        {
            _pvpTicketInfo._ticketRefreshTime = DateTime.Now.ToString();
        }

        _pvpTicketInfo._ticketCnt += changeTicket;

        // The count is clamped to the maximum and then to zero. Count 4 plus 3 gives 7, stored as
        // 5; count 0 minus 1 is stored as 0.
        _pvpTicketInfo._ticketCnt = ( IsPvPTicketMax() ) 
                                    ? SettingMgr.Instance._settingData._pvpData._ticketMaxCnt
                                    : _pvpTicketInfo._ticketCnt;

        _pvpTicketInfo._ticketCnt = ( _pvpTicketInfo._ticketCnt >= 0 ) ? _pvpTicketInfo._ticketCnt : 0;

        SaveMgr.SavePvPTicketInfo( _pvpTicketInfo );
    }

    public bool IsPvPTicketMax()
    {
        // Counts above the maximum also count as full.
        return ( _pvpTicketInfo._ticketCnt < SettingMgr.Instance._settingData._pvpData._ticketMaxCnt ) 
        ? false : true;
    }

    public void PvPTicketCalc()
    {
        DateTime refreshTime = _pvpTicketInfo.TicketRefreshTime;
        TimeSpan elapsedTime = DateTime.Now - refreshTime;
        int ticketChargeSec = SettingMgr.Instance._settingData._pvpData._ticketChargeSec;

        // Only whole periods count: with chargeSec 600 and 1500 s elapsed, 2 tickets are charged.
        int chargeTicket = (int)( elapsedTime.TotalSeconds / ticketChargeSec );

        PvPTicketChange( chargeTicket );

        if( chargeTicket > 0 )
        {
            // The refresh time moves forward by whole periods only, which keeps the remainder. In
            // the example it moves 1200 s, leaving 300 s toward the next ticket. This overwrites
            // the now-based time that PvPTicketChange sets when exactly one ticket is charged.
            DateTime newRefreshTime = refreshTime.AddSeconds( chargeTicket * 
                                                            SettingMgr.Instance._settingData._pvpData._ticketChargeSec );

            _pvpTicketInfo._ticketRefreshTime = newRefreshTime.ToString();
            SaveMgr.SavePvPTicketInfo( _pvpTicketInfo );
        }
    }

    public int GetPvPChargeRemainSec()
    {
         if( IsPvPTicketMax() )
        {
            // -1 means the count is full and no charge timer is running.
            return -1;
        }

        int chargeSecMax = SettingMgr.Instance._settingData._pvpData._ticketChargeSec;

        DateTime refreshTime = _pvpTicketInfo.TicketRefreshTime;

        DateTime chargeTime = refreshTime.AddSeconds( chargeSecMax );

        TimeSpan remainTime = chargeTime - DateTime.Now;

        int chargeSec = (int)remainTime.TotalSeconds;

        // A charge that is already due but not yet applied by PvPTicketCalc shows as 0 rather than
        // a negative number.
        chargeSec = ( chargeSec >= 0 ) ? chargeSec : 0;

        return chargeSec;
    }

    #endregion

    #region Etc

    public void TeamNameSave( string teamName )
    {
        _pvpInfo._teamName = teamName;
        _pvpInfo._pvpPoint = ViewFunc.GetCharPvPPoint();
        // Adding the player's own team name to the exclusion list keeps enemy searches from
        // returning a team with this name.
        _pvpInfo._exceptList.Add( teamName );
        SaveMgr.SavePvPInfo( _pvpInfo );

        Singleton<NetworkMgr>.Instance.SaveTeamName( teamName );
        // The local save happens first, then the team name and PvP info are sent to the server.
        Singleton<NetworkMgr>.Instance.SavePvPInfo();
    }

    public void PvPMsgShow()
    {
        // The flag is persisted before the popup is sent.
        _pvpInfo._showMsg = true;
        SaveMgr.SavePvPInfo( _pvpInfo );

        PopUpMgr.Instance.SendToPopUp( PopUpId.PvPMsgPopUp, new PvPMsgPopUpData( PvPMsgType.NewPvP ) );
    }

    #endregion
}
