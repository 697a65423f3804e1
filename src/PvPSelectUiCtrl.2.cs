/*
 * Drives the PvP matchmaking screen. It shows the player's party, an opponent fetched through
 * ClCtrl, and the round and ticket status. It also handles swapping opponent, starting a match and
 * buying tickets. Init recalculates tickets and draws everything, then starts a per-second ticket
 * countdown and a per-minute round clock; OnDisable stops both. UpdateUiOfStatus sets _isPvPEnd
 * first, and later steps use it to choose layouts, position tables and captions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PvPSelectUiCtrl : UiCtrl
{
    public PvPShowUi _pvpShowUi;
    public PvPSelectTop _topUi;
    public PvPPartyInfo _userUi;
    public PvPPartyInfo _enemyUi;
    public PvPSelectBase _baseUi;

    private List<PvPCharUiCtrl> _userCharList = new List<PvPCharUiCtrl>();
    private List<PvPCharUiCtrl> _enemyCharList = new List<PvPCharUiCtrl>();
    /// <summary>
    /// Pool of button effects reused by GetEffect.
    /// </summary>
    private List<FrameAnim> _effectList = new List<FrameAnim>(); 

    /// <summary>
    /// True once the current round is past the last configured round.
    /// </summary>
    private bool _isPvPEnd;
    /// <summary>
    /// Seconds until the next ticket, loaded by UpdateUiOfBase and counted down by RemainTimeCheck.
    /// </summary>
    private int _remainSec;

    private Coroutine _remainSecCor;
    /// <summary>
    /// The round-clock loop runs while this is non-null, so clearing it in OnDisable also ends the
    /// loop condition.
    /// </summary>
    private Coroutine _remainRoundCor;

    public override void Init()
    {
        // Tickets are recalculated before anything reads them for display or to decide on the
        // countdown.
        ClCtrl.Instance.PvPTicketCalc();

        UpdateUi();
        CheckTicketTime();
        CheckRoundTime();
    }

    /// <summary>
    /// Stops both timers when the screen is disabled; Init or Refresh start them again.
    /// </summary>
    void OnDisable()
    {
        if (_remainSecCor != null)
        {
            StopCoroutine(_remainSecCor);
            _remainSecCor = null;
        }
        if (_remainRoundCor != null)
        {
            StopCoroutine(_remainRoundCor);
            _remainRoundCor = null;
        }
    }

    /// <summary>
    /// Redraws counters and timers only, not the parties.
    /// </summary>
    public void Refresh()
    {
        UpdateUiOfBase();
        CheckTicketTime();
        CheckRoundTime();
        CheckNewPvP();
    }

    void CheckNewPvP()
    {
        var pvpInfo = ClCtrl.Instance.GetPvPInfo();
        if (pvpInfo._showMsg == false)
        {
            // The message is triggered only when not yet shown and the PvP round counter is at
            // least 2.
            if (pvpInfo._pvpRound >= 2)
            {
                ClCtrl.Instance.PvPMsgShow();
            }
        }
    }

    void UpdateUi()
    {
        UpdateUiOfStatus();
        UpdateUiOfBase();
        UpdateUiOfUser();
        UpdateUiOfEnemy();
    }

    /// <summary>
    /// Toggles every mode widget opposite to every end widget and moves the user party root to the
    /// matching position.
    /// </summary>
    void UpdateUiOfStatus()
    {
        var pvpInfo = ClCtrl.Instance.GetPvPInfo();
        int lastRound = SettingMgr.Instance._settingData._pvpData.GetPvPLastRound();

        _isPvPEnd = (pvpInfo._round > lastRound);

        Vector3 userPartyRootPos = !_isPvPEnd ? _pvpShowUi._pvpModeUserPartyRootPos : _pvpShowUi._pvpEndUserPartyRootPos;

        for (int i = 0; i < _pvpShowUi._pvpModeUi.Length; ++i)
        {
            NGUITools.SetActive(_pvpShowUi._pvpModeUi[i], (!_isPvPEnd));
        }
        for (int i = 0; i < _pvpShowUi._pvpEndUi.Length; ++i)
        {
            NGUITools.SetActive(_pvpShowUi._pvpEndUi[i], _isPvPEnd);
        }

        _pvpShowUi._userPartyRoot.transform.localPosition = userPartyRootPos;
    }

    void UpdateUiOfBase()
    {
        PvPInfo pvpInfo = ClCtrl.Instance.GetPvPInfo();
        // The swap cost comes from the settings, indexed by how many swaps were made; the button
        // is enabled only while cash covers it.
        int changeCash = SettingMgr.Instance._settingData._pvpData.GetTicketChangeCash(pvpInfo._changeCnt);
        bool changeCashState = (ClCtrl.Instance.GetCash() >= changeCash);
        int lastRound = SettingMgr.Instance._settingData._pvpData.GetPvPLastRound();

        // Rounds below lastRound show their number; from lastRound on the end caption is shown.
        string roundStr = pvpInfo._round < lastRound ? CapDbMgr.GetCap("round_title", (pvpInfo._round)) : CapDbMgr.GetCap("pvp_round_end_title");
        // Reloads the remaining seconds so the countdown resumes from the current value.
        _remainSec = ClCtrl.Instance.GetPvPChargeRemainSec();

        _topUi._pvpRoundLb.text = CapDbMgr.GetCap("pvp_round_title", pvpInfo._pvpRound);
        _topUi._roundLb.text = roundStr;

        _baseUi._changeCostLb.text = string.Format("{0:##,##0}", changeCash);
        _baseUi._changeBtnWidget.Change(changeCashState);

        UpdateUiOfRemainTime();
        UpdateUiOfRemainRoundTime();
    }

    void UpdateUiOfRemainTime()
    {
        int ticketCnt = ClCtrl.Instance.GetPvPTicketInfo()._ticketCnt;
        int maxCnt = SettingMgr.Instance._settingData._pvpData._ticketMaxCnt;

        // Zero tickets uses a separate caption.
        string cntCapId = ticketCnt != 0 ? "challenge_ticket_cnt" : "challenge_ticket_cnt_none";
        string cntStr = CapDbMgr.GetCap(cntCapId, ticketCnt, maxCnt);
        // At full tickets the timer label is blank; otherwise seconds are split, e.g. 125 becomes
        // minutes 2 and seconds 5.
        string remainTimeStr = ClCtrl.Instance.IsPvPTicketMax() ? string.Empty : CapDbMgr.GetCap("challenge_ticket_time", ViewFunc.GetTimeFormat(_remainSec / 60), ViewFunc.GetTimeFormat(_remainSec % 60));

        _baseUi._ticketCntLb.text = cntStr;
        _baseUi._ticketTimeLb.text = remainTimeStr;
    }

    void UpdateUiOfRemainRoundTime()
    {
        PvPInfo pvpInfo = ClCtrl.Instance.GetPvPInfo();
        // Measured against the local clock; only Hours and Minutes are shown, e.g. 3 h 45 min
        // shows 3 and 45.
        TimeSpan remainTimeSpan = pvpInfo.RoundEndTime - System.DateTime.Now;
        // Before the season ends the caption counts down the round, after it the wait for the next
        // one.
        string roundRemainTimeCapId = !_isPvPEnd ? "pvp_remain_time" : "pvp_next_time";

        _topUi._remainTimeLb.text = CapDbMgr.GetCap(roundRemainTimeCapId, ViewFunc.GetTimeFormat(remainTimeSpan.Hours), ViewFunc.GetTimeFormat(remainTimeSpan.Minutes));
    }

    public void UpdateUiOfUserName()
    {
        var pvpInfo = ClCtrl.Instance.GetPvPInfo();
        _userUi._teamNameLb.text = CapDbMgr.GetCap("area_round_name", pvpInfo._teamName);
    }

    void UpdateUiOfUser()
    {
        PvPInfo pvpInfo = ClCtrl.Instance.GetPvPInfo();
        int heartItemId = ClCtrl.Instance.GetEquipItemId(ItemParts.Heart);
        long pvpPoint = ViewFunc.GetCharPvPPoint();
        ItemDbData heartDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(heartItemId);

        CreateChar(ClCtrl.Instance.GetCharList(), _userUi._charRoot, PartySide.User);

        _userUi._historyLb.text = CapDbMgr.GetCap("pvp_history", (pvpInfo._winCnt), (pvpInfo._loseCnt));
        _userUi._teamNameLb.text = CapDbMgr.GetCap("area_round_name", pvpInfo._teamName);
        _userUi._pointLb.text = string.Format("{0:##,##0}", pvpPoint);
        _userUi._heartLb.text = CapDbMgr.GetCap("value_percent", heartDbData.value);
        // A heart value of 0 or more uses the plus colour, a negative one the minus colour.
        _userUi._heartLb.color = heartDbData.value >= 0 ?
                                 SettingMgr.Instance._colorData._heartPlusColor :
                                 SettingMgr.Instance._colorData._heartMinusColor;
    }

    void UpdateUiOfEnemy(bool isChange = false)
    {
        // The opponent arrives asynchronously. A null result shows a network-error toast and moves
        // back to the challenge main screen in Challenge mode.
        ClCtrl.Instance.GetPvPEnemy((enemyInfo) =>
        {
            if(enemyInfo != null)
            {
                ItemDbData heartDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(enemyInfo._heartItemId);

                // isChange is passed on so a swapped opponent slides in instead of appearing in
                // place.
                CreateChar(enemyInfo._charList, _enemyUi._charRoot, PartySide.Enemy, isChange, enemyInfo);

                _enemyUi._historyLb.text = CapDbMgr.GetCap("pvp_history", (enemyInfo._winCnt), (enemyInfo._loseCnt));
                _enemyUi._teamNameLb.text = CapDbMgr.GetCap("area_round_name", enemyInfo._teamName);
                _enemyUi._pointLb.text = string.Format("{0:##,##0}", enemyInfo._pvpPoint);
                _enemyUi._heartLb.text = CapDbMgr.GetCap("value_percent", heartDbData.value);
                _enemyUi._heartLb.color = heartDbData.value >= 0 ?
                                          SettingMgr.Instance._colorData._heartPlusColor :
                                          SettingMgr.Instance._colorData._heartMinusColor;
            }
            else
            {
                var cap = CapDbMgr.GetCap("network_error");
                PopUpMgr.Instance.SendToastMsg(cap, ToastStatus.Negative);
                LvEventMgr.SendMoveUiEvent(new LvEventMgr.MoveUiEventArgs(UiId.ChallengeMainUi, new ChallengeMainUiData(ChallengeMode.Challenge, Result.None)));
                return;
            }
        });
    }

    /// <summary>
    /// Shuffles charList in place with Count random swaps. Each character's prefab is then
    /// instantiated under rootGo with a PvPCharUiCtrl and recorded in that side's list. Positions
    /// come from charPosInfo_[Count - 1], so a party of 3 uses entry 2 and its _charPos[0..2].
    /// </summary>
    void CreateChar(List<Character> charList, GameObject rootGo, PartySide side, bool isChange = false, PlayerInfo playerInfo = null)
    {
        List<PvPCharUiCtrl> charList_ = side == PartySide.User ? _userCharList : _enemyCharList;
        ChallengeCharPosInfo[] charPosInfo_ = !_isPvPEnd ? _baseUi._charPosInfo : _pvpShowUi._pvpEndCharPosInfo;

        for (int i = 0; i < charList.Count; ++i)
        {
            // lhs and rhs may coincide, in which case that pass leaves the order unchanged.
            int lhs = UnityEngine.Random.Range(0, charList.Count);
            int rhs = UnityEngine.Random.Range(0, charList.Count);
            Character temp = charList[lhs];
            charList[lhs] = charList[rhs];
            charList[rhs] = temp;
        }

        for (int i = 0; i < charList.Count; ++i)
        {
            // Enemy characters carry the opponent's PlayerInfo; user ones are built from the
            // character alone.
            PvPCharacter pvpChar = playerInfo != null ? new PvPCharacter(charList[i], playerInfo) : new PvPCharacter(charList[i]);
            CharDbData dbData = DbSingleton<CharDbMgr>.Instance.GetDbData(pvpChar._charId);
            GameObject go = PrefabFunc.InstantiatePrefab(dbData.path, rootGo);
            // A starting x of 500, replaced below by either the tween or the direct slot position.
            go.transform.localPosition = new Vector3(500.0f, 0.0f, 0.0f);

            PvPCharUiCtrl charUi = go.AddComponent<PvPCharUiCtrl>();
            // The third argument is 10 - i, so index 0 passes 10 and index 2 passes 8.
            PvPCharUiData data = new PvPCharUiData(pvpChar, StageType.ChallengeStage, 10 - i);
            charUi.Init();
            charUi.Activate(data);
            charList_.Add(charUi);

            // Each character tweens from 500 units left of its slot over 0.1 s, staggered 0.1 s
            // per index, so the third starts after 0.2 s.
            if (isChange)
            {
                TweenPosition tPosition = go.AddComponent<TweenPosition>();
                tPosition.from = charPosInfo_[charList.Count - 1]._charPos[i] - new Vector3(500.0f, 0.0f, 0.0f);
                tPosition.to = charPosInfo_[charList.Count - 1]._charPos[i];
                tPosition.duration = 0.1f;
                tPosition.delay = 0.1f * i;
            }
            else
            {
                go.transform.localPosition = charPosInfo_[charList.Count - 1]._charPos[i];
            }
        }
    }

    /// <summary>
    /// Destroys the side's model objects and empties its list so the next CreateChar starts fresh.
    /// </summary>
    void DestroyChar(PartySide side)
    {
        List<PvPCharUiCtrl> charList = side == PartySide.User ? _userCharList : _enemyCharList;
        for (int i = 0; i < charList.Count; ++i)
        {
            GameObject.Destroy(charList[i].gameObject);
        }
        charList.Clear();
    }

    void CheckTicketTime()
    {
        // The countdown runs only below maximum tickets; a running one is stopped first, so two
        // coroutines never decrement _remainSec together.
        if (!ClCtrl.Instance.IsPvPTicketMax())
        {
            if (_remainSecCor != null)
            {
                StopCoroutine(_remainSecCor);
            }
            _remainSecCor = StartCoroutine(RemainTimeCheck());
        }
    }

    /// <summary>
    /// Always restarts the round clock.
    /// </summary>
    void CheckRoundTime()
    {
        if (_remainRoundCor != null)
        {
            StopCoroutine(_remainRoundCor);
        }
        _remainRoundCor = StartCoroutine(RemainRoundTimeCheck());
    }

    /// <summary>
    /// Decrements _remainSec each second and redraws until it drops below 0; e.g. from 2 it ticks
    /// 1, 0 and -1 and ends after three seconds. Then tickets are recalculated, _remainSec is
    /// reloaded, and the countdown restarts if still below maximum.
    /// </summary>
    IEnumerator RemainTimeCheck()
    {
        do
        {
            yield return new WaitForSeconds(1.0f);
            _remainSec--;
            UpdateUiOfRemainTime();
        } while (_remainSec >= 0);
        ClCtrl.Instance.PvPTicketCalc();
        UpdateUiOfBase();
        CheckTicketTime();
    }

    /// <summary>
    /// Redraws every 60 seconds; the first minute keeps the value drawn by UpdateUiOfBase.
    /// </summary>
    IEnumerator RemainRoundTimeCheck()
    {
        do
        {
            yield return new WaitForSeconds(60.0f);
            UpdateUiOfRemainRoundTime();
        } while (_remainRoundCor != null);
    }

    /// <summary>
    /// Returns the first inactive pooled effect, else instantiates one under _effectRoot and adds
    /// it to the pool.
    /// </summary>
    FrameAnim GetEffect()
    {
        for(int i = 0; i < _effectList.Count; i++)
        {
            if(!_effectList[i].IsActive())
            {
                return _effectList[i];
            }
        }
        GameObject go = PrefabFunc.InstantiatePrefab(SfxId.BtnEffect, _baseUi._effectRoot);
        FrameAnim effect = go.GetComponent<FrameAnim>();
        _effectList.Add(effect);
        return effect;
    }

    public void OnClickChange()
    {
        FrameAnim effect = GetEffect();
        effect.Init(Vector3.zero);
        // On the swap response, old enemy models are removed and the cost label is recalculated.
        // The opponent is then fetched again and slid in.
        ClCtrl.Instance.PvPEnemyChange((playerInfo) =>
        {
            DestroyChar(PartySide.Enemy);
            UpdateUiOfBase();
            UpdateUiOfEnemy(true);

            var cap = CapDbMgr.GetCap("pvp_enemy_change");
            PopUpMgr.Instance.SendToastMsg(cap, ToastStatus.Positive);
        });
    }

    public void OnClickStart()
    {
        // With a ticket, the match starts at once and the screen moves to battle in PvP mode.
        if (ClCtrl.Instance.GetPvPTicketInfo()._ticketCnt > 0)
        {
            ClCtrl.Instance.PvPStart();
            LvEventMgr.SendMoveUiEvent(new LvEventMgr.MoveUiEventArgs(UiId.ChallengeBattleUi, new ChallengeBattleUiData(ChallengeMode.PvP)));
        }
        else
        {
            // Without tickets, a buy popup offers a full refill at the configured cash price.
            int cash = SettingMgr.Instance._settingData._pvpData._ticketBuyCash;
            string title = CapDbMgr.GetCap("pvp_name");
            string desc = CapDbMgr.GetCap("challenge_ticket_buy_popup_desc");

            PopUpMgr.Instance.SendToPopUp(PopUpId.CommonBuyPopUp, new CommonBuyPopUpData(cash,
                                                                                          title,
                                                                                          desc,
                                                                                          new EventDelegate.Callback(()=> 
                                                                                          {
                                                                                              int maxCnt = SettingMgr.Instance._settingData._pvpData._ticketMaxCnt;
                                                                                              // Confirming deducts the cash and sets tickets to
                                                                                              // the maximum.
                                                                                              ClCtrl.Instance.CashChange(-cash);
                                                                                              ClCtrl.Instance.PvPTicketChange(maxCnt);

                                                                                              var msg = CapDbMgr.GetCap("challenge_ticket_buy_msg");
                                                                                              PopUpMgr.Instance.SendToastMsg(msg, ToastStatus.Positive);
                                                                                              UpdateUiOfBase();
                                                                                              // With tickets now full, the recharge countdown is
                                                                                              // stopped.
                                                                                              if (_remainSecCor != null)
                                                                                              {
                                                                                                  StopCoroutine(_remainSecCor);
                                                                                                  _remainSecCor = null;
                                                                                              }
                                                                                              // Tags an analytics cohort with the PvPTicketBuy
                                                                                              // cash-use name.
                                                                                              IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_3, CashUseType.PvPTicketBuy.ToString());
                                                                                          })));
        }
    }

    public void OnClickRankingView()
    {
        PopUpMgr.Instance.SendToPopUp(PopUpId.PvPRankingPopUp, null);
    }

    public void OnClickRewardView()
    {
        PopUpMgr.Instance.SendToPopUp(PopUpId.PvPRewardPopUp, null);
    }
}
