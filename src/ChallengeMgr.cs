/*
 * Tracks challenge-mode progress and tickets. ChallengeBaseInfo holds the current stage and a loss
 * counter; ChallengeMgr loads it at construction, advances it on each clear, and writes it back
 * through SaveMgr after each change. A cleared last round also appends a record to the saved
 * challenge history. Tickets regenerate over time: ChallengeTicketCalc turns the time elapsed
 * since the stored refresh time into whole tickets, and ChallengeTicketChange clamps the count
 * between 0 and the configured maximum and saves it.
 */
using System;

public class ChallengeBaseInfo
{
	//***************
	// Variables
	//***************
	public int stageId;
	public int loseCnt;
	//***************
	// Define
	//***************
	public void Init()
	{
		// Starts a run over at the stage id the stage table reports as first, with no losses.
		stageId = DbSingleton<StageDbMgr>.Instance.GetFirstStageId();
		loseCnt = 0;
	}
}

public class ChallengeMgr
{
	//***************
	// Properties
	//***************
	public ChallengeBaseInfo _challengeBaseInfo { get; private set; }
	public int _challengeTicketCnt { get; private set; }
	public int _challengeLoseCnt { get; private set; }

	//***************
	// Constructor
	//***************
	public ChallengeMgr()
	{
		// In test mode the loaded stage is overridden only in memory; it is saved only when a
		// clear, a loss or SetChallengeBaseInfo writes the info back.
		_challengeBaseInfo = SaveMgr.LoadChallengeBaseInfo();
		if (SettingMgr.Instance._testData.isTestMode)
		{
			_challengeBaseInfo.stageId = SettingMgr.Instance._testData.challengeStageId;
		}
	}

	//***************
	// Function
	//***************
	public int GetChallengeStageId()
	{
		return _challengeBaseInfo.stageId;
	}

	/// <summary>
	/// Advances to the next stage after a win. A history record with the given power as its total
	/// points is written only when the current stage is the table's last round; in every case the
	/// stage id moves to nextId and is saved before ClCtrl raises its stage counter.
	/// </summary>
	public void ChallengeStageClear(int powerPoint)
	{
		StageDbData stageDbData = DbSingleton<StageDbMgr>.Instance.GetDbData(_challengeBaseInfo.stageId);
		if (DbSingleton<StageDbMgr>.Instance.IsLastRound(_challengeBaseInfo.stageId))
		{
			//마지막 라운드일시, Clear처리...
			ChallengeHistoryItem historyItem = new ChallengeHistoryItem();
			historyItem._dateTime = System.DateTime.Now;
			historyItem._titleDesc = CapDbMgr.GetCap(stageDbData.areaCapId);
			historyItem._totalPoint = powerPoint;
			AddChallengeHistory(historyItem);
		}
		// This also runs for last rounds, so the stage that follows the final round is whatever
		// nextId the table gives.
		_challengeBaseInfo.stageId = stageDbData.nextId;
		SaveMgr.SaveChallengeBaseInfo(_challengeBaseInfo);
		ClCtrl.Instance.ChallengeStageCntUp();
	}

	public ChallengeBaseInfo GetChallengeBaseInfo()
	{
		return _challengeBaseInfo;
	}

	public void SetChallengeBaseInfo(ChallengeBaseInfo challengeBaseInfo)
	{
		_challengeBaseInfo = challengeBaseInfo;
		SaveMgr.SaveChallengeBaseInfo(_challengeBaseInfo);
	}
	/// <summary>
	/// Counts a loss on the current stage and saves at once; only Init or a replacement through
	/// SetChallengeBaseInfo sets the count back to 0.
	/// </summary>
	public void ChallengeLose()
	{
		++_challengeBaseInfo.loseCnt;
		SaveMgr.SaveChallengeBaseInfo(_challengeBaseInfo);
	}

	/// <summary>
	/// Loads the whole saved history, appends to it and saves it whole; nothing is cached here, so
	/// each call does one load and one save.
	/// </summary>
	public void AddChallengeHistory(ChallengeHistoryItem historyItem)
	{
		ChallengeHistory challengeHistory = GetChallengeHistory();
		challengeHistory._list.Add(historyItem);
		SaveMgr.SaveChallengeHistory(challengeHistory);
	}
	public ChallengeHistory GetChallengeHistory()
	{
		return SaveMgr.LoadChallengeHistory();
	}

	public bool IsChallengeTicketMax()
	{
		return _challengeTicketCnt >= SettingMgr.Instance._settingData._challengeInfo._ticketMaxCnt;
	}
	public int GetChallengeTicketCnt()
	{
		return _challengeTicketCnt;
	}

	/// <summary>
	/// Example: with a charge time of 600 s and 1500 s since the stored refresh time, chargeCnt is
	/// 2 and the refresh time moves forward by 1200 s, so the leftover 300 s keeps counting toward
	/// the next ticket. The count is loaded from save here, so _challengeTicketCnt stays 0 until
	/// this runs.
	/// </summary>
	public void ChallengeTicketCalc()
	{
		DateTime refreshTime = SaveMgr.LoadChallengeTicketRefreshTime();
		TimeSpan gapSpan = DateTime.Now - refreshTime;

		int chargeTime = SettingMgr.Instance._settingData._challengeInfo._ticketChargeSec;
		int chargeCnt = (int)(gapSpan.TotalSeconds / chargeTime);

		_challengeTicketCnt = SaveMgr.LoadChallengeTicketCnt();
		// When chargeCnt is exactly 1 this call writes DateTime.Now as the refresh time; the
		// branch below then replaces it with the carried-over time.
		ChallengeTicketChange(chargeCnt);

		if (chargeCnt > 0)
		{
			DateTime newRefreshTime = refreshTime.AddSeconds(chargeCnt * SettingMgr.Instance._settingData._challengeInfo._ticketChargeSec);
			SaveMgr.SaveChallengeTicketRefreshTime(newRefreshTime);
		}
	}

	/// <summary>
	/// Returns -1 when tickets are full, meaning no countdown. Otherwise it returns the seconds
	/// until one charge period past the stored refresh time, floored at 0 when that moment has
	/// passed but ChallengeTicketCalc has not run yet.
	/// </summary>
	public int GetChallengeChargeRemainSec()
	{
		if(IsChallengeTicketMax())
		{
			return -1;
		}

		int chargeTime = SettingMgr.Instance._settingData._challengeInfo._ticketChargeSec;

		DateTime refreshTime = SaveMgr.LoadChallengeTicketRefreshTime();
		DateTime nextChargeTime = refreshTime.AddSeconds(chargeTime);

		TimeSpan gapSpan = nextChargeTime - DateTime.Now;

		int remainSec = (int)gapSpan.TotalSeconds;
		remainSec = (remainSec >= 0) ? remainSec : 0;

		return remainSec;
	}

	/// <summary>
	/// Positive values add tickets and negative values spend them. Spending from a full count
	/// restarts the refresh clock, because no charge time builds up while the count is full; a gain
	/// of exactly 1 also resets the clock to now. The result is capped at the configured maximum
	/// and floored at 0: with a maximum of 5, a count of 4 plus 3 becomes 5.
	/// </summary>
	public void ChallengeTicketChange(int changeTicket)
	{
		if (changeTicket == 0)
		{
			return;
		}

		if ((changeTicket < 0 && IsChallengeTicketMax())
			|| changeTicket == 1)
		{
			SaveMgr.SaveChallengeTicketRefreshTime(DateTime.Now);
		}

		_challengeTicketCnt += changeTicket;
		_challengeTicketCnt = (IsChallengeTicketMax() == false) ? _challengeTicketCnt : SettingMgr.Instance._settingData._challengeInfo._ticketMaxCnt;
		_challengeTicketCnt = (_challengeTicketCnt >= 0) ? _challengeTicketCnt : 0;

		SaveMgr.SaveChallengeTicketCnt(_challengeTicketCnt);
	}
}
