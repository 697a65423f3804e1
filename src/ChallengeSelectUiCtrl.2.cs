/*
 * Drives the challenge stage selection screen. It shows the selected stage's enemy party between
 * the previous and next stages' parties, along with stage and heart info, party points, and the
 * ticket count with a live refill countdown. Init recalculates tickets, builds the three parties
 * on their roots, fills the labels and starts the countdown; UpdateUi must run after the parties
 * exist because it reads the centre party. The left and right buttons slide the three roots one
 * slot, build the newly revealed party on a fourth spare root, rotate the four root references and
 * destroy the party that leaves. Starting either spends a ticket or offers a ticket purchase.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ChallengeSelectUiCtrl : UiCtrl
{
	public ChallengeSelectInfo _infoUi;
	public ChallengeSelectPartyInfo _partyInfo;
	
	/// <summary>
	/// Seconds left until the next ticket charge, reloaded by UpdateUi and counted down once a
	/// second by RemainTimeCheck.
	/// </summary>
	int _remainSec;
	
	/// <summary>
	/// Stage whose party is centred; starts at the current challenge stage and moves along
	/// prevId/nextId with the arrow buttons.
	/// </summary>
	int _selectStageId;
	/// <summary>
	/// Set by an arrow click and cleared only by TweenPosEnd; while it is true, further arrow
	/// clicks are ignored.
	/// </summary>
	bool _tweenPos;
	
	Coroutine _remainSecCor;
	
	/// <summary>
	/// Outcome passed in through InitValue; only Win changes anything, in CheckEnterEffect.
	/// </summary>
	Result _result;
	
	/// <summary>
	/// Four party roots rotated by the arrow buttons: left, centre, right, and a spare that waits
	/// to receive the next revealed party.
	/// </summary>
	ChallengeSelectPartyRoot _nowGo;
	ChallengeSelectPartyRoot _leftGo;
	ChallengeSelectPartyRoot _rightGo;
	ChallengeSelectPartyRoot _tempGo;
	
	/// <summary>
	/// Characters shown on the left, centre and right roots; each list stays paired with the root
	/// of the same side as the roots rotate.
	/// </summary>
	List<PvPCharUiCtrl> _leftEnemyCharList = new List<PvPCharUiCtrl>();
	List<PvPCharUiCtrl> _nowEnemyCharList = new List<PvPCharUiCtrl>();
	List<PvPCharUiCtrl> _rightEnemyCharList = new List<PvPCharUiCtrl>();
	
	/// <summary>
	/// Must be called before Init so CheckEnterEffect sees the result.
	/// </summary>
	public void InitValue( Result result )
	{
		_result = result;
	}
	
	public override void Init()
	{
		// Tickets are recalculated first so the stage id, remaining seconds and ticket count read
		// below are current.
		ClCtrl.Instance.ChallengeTicketCalc();
		_selectStageId = ClCtrl.Instance.GetChallengeStageId();
		
		// Parties are built before UpdateUi because it sums the centre party's points and anchors
		// the talk bubble on it.
		InitEnemyParty();
		UpdateUi();
		CheckTicketTime();
		CheckEnterEffect();
	}
	
	void OnDisable()
	{
		// No countdown runs while hidden; it restarts only through Init, Refresh or the end of a
		// previous countdown.
		if( _remainSecCor != null )
		{
			StopCoroutine( _remainSecCor );
			_remainSecCor = null;
		}
	}
	
	void CheckEnterEffect()
	{
		// After a win on a stage past its first round, the party panel plays its win slide.
		if( _result == Result.Win )
		{
			StageDbData dbData = DbSingleton<StageDbMgr>.Instance.GetDbData( _selectStageId ); 
			if( dbData.round > 1 )
			{
				_partyInfo._winTweenPos.PlayForward();
			}
		}
	}
	
	public void Refresh()
	{
		// Existing character objects are destroyed first, since InitEnemyParty replaces the lists
		// and would otherwise leave them in the scene.
		DestroyCharList();
		Init();
	}
	
	void DestroyCharList()
	{
		for( int i=0; i<_leftEnemyCharList.Count; ++i )
		{
			Destroy( _leftEnemyCharList[i].gameObject );
		}
		for( int i=0; i<_nowEnemyCharList.Count; ++i )
		{
			Destroy( _nowEnemyCharList[i].gameObject );
		}
		for( int i=0; i<_rightEnemyCharList.Count; ++i )
		{
			Destroy( _rightEnemyCharList[i].gameObject );
		}
		_leftEnemyCharList.Clear();
		_nowEnemyCharList.Clear();
		_rightEnemyCharList.Clear();
	}

	void UpdateUi()
	{
		_remainSec = ClCtrl.Instance.GetChallengeChargeRemainSec();
		
		StageDbData stageDbData = DbSingleton<StageDbMgr>.Instance.GetDbData( _selectStageId );
		int equipHeartId = ClCtrl.Instance.GetEquipItemId( ItemParts.Heart );
		// Heart value expected by the stage's heart grade versus the heart the user has equipped;
		// each is coloured by sign, with zero counting as plus.
		ItemDbData heartDbByGrade = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade( ItemParts.Heart, stageDbData.heartGrade );
		ItemDbData heartDbByUser = DbSingleton<ItemDbMgr>.Instance.GetDbData( equipHeartId );
		
		// The last round of a stage uses its own title instead of the numbered round caption.
		string roundCap = 
			DbSingleton<StageDbMgr>.Instance.IsLastRound( _selectStageId ) ?
			CapDbMgr.GetCap( "round_end_title" ) : 
			CapDbMgr.GetCap( "round_title", stageDbData.round );
		// Only the current challenge stage can be started; browsing to earlier or later stages
		// disables the start button.
		bool isPlayStageOpen = ( _selectStageId == ClCtrl.Instance.GetChallengeStageId() );
		
		_infoUi._heartLb.text = CapDbMgr.GetCap( "value_percent", heartDbByGrade.value );
		_infoUi._heartLb.color = _infoUi._heartLb.color = ( heartDbByGrade.value >= 0 ) ? SettingMgr.Instance._colorData._heartPlusColor : SettingMgr.Instance._colorData._heartMinusColor;
		_infoUi._userHeartLb.text = CapDbMgr.GetCap( "value_percent", heartDbByUser.value );
		_infoUi._userHeartLb.color = ( heartDbByUser.value >= 0 ) ? SettingMgr.Instance._colorData._heartPlusColor : SettingMgr.Instance._colorData._heartMinusColor;
		_infoUi._areaNameLb.text = CapDbMgr.GetCap( stageDbData.areaCapId );
		_infoUi._teamNameLb.text = CapDbMgr.GetCap( "area_round_name", CapDbMgr.GetCap( stageDbData.roundCapId ) );
		_infoUi._roundNameLb.text = roundCap;
		// Points are grouped with separators and keep at least one digit, so 1234567 shows as
		// 1,234,567 and 0 as 0.
		_infoUi._userPointLb.text = string.Format( "{0:##,##0}", GetUserPartyPoint() );
		_infoUi._pointLb.text = string.Format( "{0:##,##0}", GetSelectEnemyPartyPoint() );
		_infoUi._startBtnWidget.Change( isPlayStageOpen );
		
		UpdateUiOfTalkUi();
		UpdateUiOfRemainTime();
	}
	
	void UpdateUiOfTalkUi()
	{
		Transform goTrans = _infoUi._talkGo.transform;
		// Anchors the talk bubble 280 units above the last character of the centre party, so that
		// party must hold at least one character.
		goTrans.localPosition = new Vector3( 0f, _nowEnemyCharList[_nowEnemyCharList.Count-1].transform.localPosition.y +280f, 0f );

		int stageId = ClCtrl.Instance.GetChallengeStageId();
		string[] talkCapIdList = SettingMgr.Instance._settingData._challengeInfo._challengeTalkCapIdList;
		// The caption list depends on the selection relative to the current stage: a stage before
		// it uses the lose list, one after it uses the next list, and the current stage keeps the
		// challenge list.
		talkCapIdList = ( stageId <= _selectStageId ) ? talkCapIdList : SettingMgr.Instance._settingData._challengeInfo._loseTalkCapIdList;
		talkCapIdList = ( stageId >= _selectStageId ) ? talkCapIdList : SettingMgr.Instance._settingData._challengeInfo._nextTalkCapIdList;
		// Random.Range with int bounds excludes the upper bound, so any index of the chosen list
		// can come up.
		int randomTalkIdx = UnityEngine.Random.Range( 0, talkCapIdList.Length );
		
		_infoUi._talkLb.text = CapDbMgr.GetCap( talkCapIdList[randomTalkIdx] );
	}
	
	void UpdateUiOfRemainTime()
	{
		int ticketCnt = ClCtrl.Instance.GetChallengeTicketCnt();
		int ticketMax = SettingMgr.Instance._settingData._challengeInfo._ticketMaxCnt;
		// A zero count uses a separate caption, and the countdown text is blank while tickets are
		// full.
		string ticketCntCapId = ( ticketCnt != 0 ) ? "challenge_ticket_cnt" : "challenge_ticket_cnt_none";
		_infoUi._ticketCntLb.text = CapDbMgr.GetCap( ticketCntCapId, ticketCnt, ticketMax );
		_infoUi._ticketTimeLb.text = ClCtrl.Instance.IsChallengeTicketMax() ?
			string.Empty :
			CapDbMgr.GetCap( "challenge_ticket_time", ViewFunc.GetTimeFormat(_remainSec / 60), ViewFunc.GetTimeFormat(_remainSec%60) );
	}

	private void InitEnemyParty()
	{
		StageDbData nowStageData = DbSingleton<StageDbMgr>.Instance.GetDbData( _selectStageId );
		// On x, slots are laid out with left at +padding, centre at 0, right at -padding and the
		// spare at -2×padding; the side roots get the reduced scale.
		_leftGo = _partyInfo._partyRoot[0];
		_nowGo = _partyInfo._partyRoot[1];
		_rightGo = _partyInfo._partyRoot[2];
		_tempGo = _partyInfo._partyRoot[3];
		
		_leftGo._rootGo.transform.localPosition = new Vector3( _partyInfo._partyPaddingX, 0f, 0f );
		_nowGo._rootGo.transform.localPosition = Vector3.zero;
		_rightGo._rootGo.transform.localPosition = new Vector3( -_partyInfo._partyPaddingX, 0f, 0f );
		_tempGo._rootGo.transform.localPosition = new Vector3( -_partyInfo._partyPaddingX*2, 0f, 0f );
		
		_leftGo._rootGo.transform.localScale = _partyInfo._partyScalePadding;
		_nowGo._rootGo.transform.localScale = Vector3.one;
		_rightGo._rootGo.transform.localScale = _partyInfo._partyScalePadding;
		
		// A negative prevId or nextId, or one in another area, gives an empty side list, which
		// disables that arrow.
		_leftEnemyCharList = CreateEnemyParty( nowStageData.prevId, _leftGo._rootGo );
		_nowEnemyCharList = CreateEnemyParty( _selectStageId, _nowGo._rootGo );
		_rightEnemyCharList = CreateEnemyParty( nowStageData.nextId, _rightGo._rootGo );
	}
	
	private List<PvPCharUiCtrl> CreateEnemyParty( int stageId, GameObject rootGo )
	{
		List<PvPCharUiCtrl> charParty = new List<PvPCharUiCtrl>();
		// A negative id means there is no neighbouring stage, so an empty party is returned.
		if( stageId < 0 )
		{
			return charParty;
		}
		
		int nowStageId = ClCtrl.Instance.GetChallengeStageId();
		StageDbData stageData = DbSingleton<StageDbMgr>.Instance.GetDbData( stageId );
		StageDbData selectStageData = DbSingleton<StageDbMgr>.Instance.GetDbData( _selectStageId );
		
		StageType partyType = StageType.ChallengeStage;
		// Stages before the current challenge stage get CompleteStage, stages after it get
		// NextStage, and the current one keeps ChallengeStage.
		partyType = ( stageId <= nowStageId ) ? partyType : StageType.NextStage;
		partyType = ( stageId >= nowStageId ) ? partyType : StageType.CompleteStage;
		
		// Neighbours outside the selected stage's area are not shown.
		if( stageData.area != selectStageData.area )
		{
			return charParty;
		}
		
		List<int> enemyIdList = stageData.enemyList;
		// One random pair swap per enemy shuffles the order; the swaps act on the list object
		// stageData holds, so that order persists for later reads of it.
		for( int i=0; i<enemyIdList.Count; ++i )
		{
			int idx0 = UnityEngine.Random.Range( 0, enemyIdList.Count );
			int idx1 = UnityEngine.Random.Range( 0, enemyIdList.Count );
			int val = enemyIdList[idx0];
			enemyIdList[idx0] = enemyIdList[idx1];
			enemyIdList[idx1] = val;
		}
		for( int i=0; i<enemyIdList.Count; ++i )
		{
			PvPCharacter pvpChar = new PvPCharacter( stageData.id, enemyIdList[i] );
			CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData( pvpChar._charId );
			GameObject go = PrefabFunc.InstantiatePrefab( charDbData.path, rootGo );
			// The layout is picked by party size (three enemies use layout 2, for example), and
			// character i takes slot i within it.
			go.transform.localPosition = _partyInfo._charPosInfo[enemyIdList.Count-1]._charPos[i];
			PvPCharUiCtrl pvpCharUiCtrl = go.AddComponent<PvPCharUiCtrl>();
			// The last argument counts down from 10, so the first character gets 10 and the fourth
			// gets 7.
			PvPCharUiData pvpUiData = new PvPCharUiData( pvpChar, partyType, 10 - i );
			// Init runs before Activate so the control is set up before the character data is
			// applied.
			pvpCharUiCtrl.Init();
			pvpCharUiCtrl.Activate( pvpUiData );
			charParty.Add( pvpCharUiCtrl );
		}
		return charParty;
	}
	
	int GetSelectEnemyPartyPoint()
	{
		int point = 0;
		for( int i=0; i<_nowEnemyCharList.Count; ++i )
		{
			// Enemy strength is the sum of the centre party characters' final points.
			point += _nowEnemyCharList[i].GetFinalPoint();
		}
		return point;
	}
	
	int GetUserPartyPoint()
	{
		int point = 0;
		List<Character> charList = ClCtrl.Instance.GetCharList();
		for( int i=0; i<charList.Count; ++i )
		{
			// Each owned character is wrapped as a PvPCharacter so its final stats give a point
			// total comparable with the enemies'.
			PvPCharacter pvpChar = new PvPCharacter( charList[i] );
			point += pvpChar._finalStat.GetTotalPoint();
		}
		return point;
	}

	void CheckTicketTime()
	{
		// No countdown runs while tickets are full, and any earlier coroutine is stopped so only
		// one counts at a time.
		if( ClCtrl.Instance.IsChallengeTicketMax() == false )
		{
			if( _remainSecCor != null )
				StopCoroutine( _remainSecCor );
			_remainSecCor = StartCoroutine( RemainTimeCheck() );
		}
	}
	
	IEnumerator RemainTimeCheck()
	{
		// Waits before each decrement and loops while the value is still non-negative, so starting
		// from 3 it ticks four times and ends at -1.
		do {
			yield return new WaitForSeconds( 1f );
			_remainSec -= 1;
			UpdateUiOfRemainTime();
		} while( _remainSec >= 0 );
		// After the countdown, tickets are recalculated and labels reloaded with a fresh remaining
		// time, and a new countdown starts if tickets are still below max.
		ClCtrl.Instance.ChallengeTicketCalc();
		UpdateUi();
		CheckTicketTime();
	}

	public void OnClickHistory()

	{
		PopUpMgr.Instance.SendToPopUp( PopUpId.ChallengeHistoryPopUp );
	}
	
	public void OnClickStartBtn()
	{
		// With a ticket available, one is spent before moving to the battle screen in Challenge
		// mode.
		if( ClCtrl.Instance.GetChallengeTicketCnt() > 0 )
		{
			ClCtrl.Instance.ChallengeTicketChange(-1);
			LvEventMgr.SendMoveUiEvent( new LvEventMgr.MoveUiEventArgs( UiId.ChallengeBattleUi, new ChallengeBattleUiData( ChallengeMode.Challenge )));
		}
		else
		{
			// Without tickets, a buy popup offers a refill, and its callback carries out the
			// purchase.
			int ticketBuyCash = SettingMgr.Instance._settingData._challengeInfo._ticketBuyCash;
			string buyTitle = CapDbMgr.GetCap( "challenge_name" );
			string buyDesc = CapDbMgr.GetCap( "challenge_ticket_buy_popup_desc" );
			PopUpMgr.Instance.SendToPopUp( PopUpId.CommonBuyPopUp, new CommonBuyPopUpData( ticketBuyCash, buyTitle, buyDesc, delegate()
			{
				// The purchase deducts the configured cash, adds the maximum ticket count, shows a
				// toast and refreshes the labels, then reports the spend type to an analytics
				// cohort.
				int ticketCnt = SettingMgr.Instance._settingData._challengeInfo._ticketMaxCnt;
				ClCtrl.Instance.CashChange( -ticketBuyCash );
				ClCtrl.Instance.ChallengeTicketChange( ticketCnt );
				PopUpMgr.Instance.SendToastMsg( CapDbMgr.GetCap("challenge_ticket_buy_msg"), ToastStatus.Positive ); 
				UpdateUi();
				// UpdateUi does not touch the countdown, so it is stopped outright here.
				if( _remainSecCor != null )
				{
					StopCoroutine( _remainSecCor );
					_remainSecCor = null;
				}
				IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.setCustomCohort( IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_3, CashUseType.ChallengeTicketBuy.ToString() );
			}));
		}
	}
	
	public void OnClickLeftBtn()
	{
		// Ignored when there is no previous party to reveal or a slide is still running.
		if( _leftEnemyCharList.Count <= 0 || _tweenPos == true )
			return;
		
		StageDbData nowData = DbSingleton<StageDbMgr>.Instance.GetDbData( _selectStageId );
		
		// Everything slides one slot toward negative x; with a padding of 300, for example, the
		// left root moves from 300 to 0 and the centre from 0 to -300.
		Vector3 padding = new Vector3( -_partyInfo._partyPaddingX, 0f, 0f );
		_selectStageId =  nowData.prevId;
		_tweenPos = true;

		StageDbData newData = DbSingleton<StageDbMgr>.Instance.GetDbData( _selectStageId );

		_leftGo._tweenPosition.from = _leftGo._rootGo.transform.localPosition;
		_leftGo._tweenPosition.to = _leftGo._rootGo.transform.localPosition + padding;
		_leftGo._tweenPosition.ResetToBeginning();
		_leftGo._tweenPosition.PlayForward();
		_nowGo._tweenPosition.from = _nowGo._rootGo.transform.localPosition;
		_nowGo._tweenPosition.to = _nowGo._rootGo.transform.localPosition + padding;
		_nowGo._tweenPosition.ResetToBeginning();
		_nowGo._tweenPosition.PlayForward();
		_rightGo._tweenPosition.from = _rightGo._rootGo.transform.localPosition;
		_rightGo._tweenPosition.to = _rightGo._rootGo.transform.localPosition + padding;
		_rightGo._tweenPosition.ResetToBeginning();
		_rightGo._tweenPosition.PlayForward();

		// The party beyond the new selection is built on the spare root, which slides from
		// 2×padding into the left slot at +padding.
		List<PvPCharUiCtrl> tempParty = CreateEnemyParty( newData.prevId, _tempGo._rootGo );
		_tempGo._tweenPosition.from = -padding*2;
		_tempGo._tweenPosition.to = -padding;
		_tempGo._tweenPosition.ResetToBeginning();
		_tempGo._tweenPosition.PlayForward();
		
		// References rotate to match the new positions; the old right root ends at -2×padding, the
		// spare position, and becomes the new spare.
		ChallengeSelectPartyRoot tempRoot = _rightGo;
		_rightGo = _nowGo;
		_nowGo = _leftGo;
		_leftGo = _tempGo;
		_tempGo = tempRoot;

		// The right party slides off and is destroyed; Clear and AddRange refill the lists, so
		// each side keeps its own list object.
		for( int i=0; i<_rightEnemyCharList.Count; ++i )
		{
			Destroy( _rightEnemyCharList[i].gameObject );
		}
		_rightEnemyCharList.Clear();
		_rightEnemyCharList.AddRange( _nowEnemyCharList );
		_nowEnemyCharList.Clear();
		_nowEnemyCharList.AddRange( _leftEnemyCharList );
		_leftEnemyCharList.Clear();
		_leftEnemyCharList.AddRange( tempParty );

		// Scales are tweened from their current values, so the new centre grows to full size and
		// the sides shrink to the padding scale.
		_leftGo._tweenScale.from = _leftGo._rootGo.transform.localScale;
		_leftGo._tweenScale.to = _partyInfo._partyScalePadding;
		_leftGo._tweenScale.ResetToBeginning();
		_leftGo._tweenScale.PlayForward();
		_nowGo._tweenScale.from = _nowGo._rootGo.transform.localScale;
		_nowGo._tweenScale.to = Vector3.one;
		_nowGo._tweenScale.ResetToBeginning();
		_nowGo._tweenScale.PlayForward();
		_rightGo._tweenScale.from = _rightGo._rootGo.transform.localScale;
		_rightGo._tweenScale.to = _partyInfo._partyScalePadding;
		_rightGo._tweenScale.ResetToBeginning();
		_rightGo._tweenScale.PlayForward();
		
		// Reloads labels, the start button state and the talk bubble for the new centre party.
		UpdateUi();
	}
	
	public void OnClickRightBtn()
	{
		// Mirror of OnClickLeftBtn: ignored when there is no next party or a slide is running.
		if( _rightEnemyCharList.Count <= 0 || _tweenPos == true )
			return;
		
		StageDbData nowData = DbSingleton<StageDbMgr>.Instance.GetDbData( _selectStageId );
		
		// Everything slides one slot toward positive x, and the spare root comes in from
		// -2×padding to the right slot at -padding.
		Vector3 padding = new Vector3( _partyInfo._partyPaddingX, 0f, 0f );
		_selectStageId =  nowData.nextId;
		_tweenPos = true;

		StageDbData newData = DbSingleton<StageDbMgr>.Instance.GetDbData( _selectStageId );

		_leftGo._tweenPosition.from = _leftGo._rootGo.transform.localPosition;
		_leftGo._tweenPosition.to = _leftGo._rootGo.transform.localPosition + padding;
		_leftGo._tweenPosition.ResetToBeginning();
		_leftGo._tweenPosition.PlayForward();
		_nowGo._tweenPosition.from = _nowGo._rootGo.transform.localPosition;
		_nowGo._tweenPosition.to = _nowGo._rootGo.transform.localPosition + padding;
		_nowGo._tweenPosition.ResetToBeginning();
		_nowGo._tweenPosition.PlayForward();
		_rightGo._tweenPosition.from = _rightGo._rootGo.transform.localPosition;
		_rightGo._tweenPosition.to = _rightGo._rootGo.transform.localPosition + padding;
		_rightGo._tweenPosition.ResetToBeginning();
		_rightGo._tweenPosition.PlayForward();

		List<PvPCharUiCtrl> tempParty = CreateEnemyParty( newData.nextId, _tempGo._rootGo );
		_tempGo._tweenPosition.from = -padding*2;
		_tempGo._tweenPosition.to = -padding;
		_tempGo._tweenPosition.ResetToBeginning();
		_tempGo._tweenPosition.PlayForward();
		
		// The old left root, now at +2×padding, becomes the spare, and its party is destroyed
		// below.
		ChallengeSelectPartyRoot tempRoot = _leftGo;
		_leftGo = _nowGo;
		_nowGo = _rightGo;
		_rightGo = _tempGo;
		_tempGo = tempRoot;

		for( int i=0; i<_leftEnemyCharList.Count; ++i )
		{
			Destroy( _leftEnemyCharList[i].gameObject );
		}
		_leftEnemyCharList.Clear();
		_leftEnemyCharList.AddRange( _nowEnemyCharList );
		_nowEnemyCharList.Clear();
		_nowEnemyCharList.AddRange( _rightEnemyCharList );
		_rightEnemyCharList.Clear();
		_rightEnemyCharList.AddRange( tempParty );

		_leftGo._tweenScale.from = _leftGo._rootGo.transform.localScale;
		_leftGo._tweenScale.to = _partyInfo._partyScalePadding;
		_leftGo._tweenScale.ResetToBeginning();
		_leftGo._tweenScale.PlayForward();
		_nowGo._tweenScale.from = _nowGo._rootGo.transform.localScale;
		_nowGo._tweenScale.to = Vector3.one;
		_nowGo._tweenScale.ResetToBeginning();
		_nowGo._tweenScale.PlayForward();
		_rightGo._tweenScale.from = _rightGo._rootGo.transform.localScale;
		_rightGo._tweenScale.to = _partyInfo._partyScalePadding;
		_rightGo._tweenScale.ResetToBeginning();
		_rightGo._tweenScale.PlayForward();
		
		UpdateUi();
	}
	
	/// <summary>
	/// Re-enables the arrow buttons once the slide has finished.
	/// </summary>
	public void TweenPosEnd()
	{
		_tweenPos = false;
	}
}
