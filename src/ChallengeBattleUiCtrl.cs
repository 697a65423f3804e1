/*
 * Runs one Challenge or PvP battle screen. It builds the user party and an enemy party, taking the
 * enemy from stage data in Challenge mode or from an opponent fetched through ClCtrl in PvP mode,
 * then orders both by total point and shows the current fighters. OnClickStart begins a chain:
 * BattleStart moves the two current fighters to _battlePosInfo and puts them into Battle state.
 * The attack callbacks send damage to the opposing current fighter, and each death callback
 * advances that side's index and schedules BattleStart again. _fightUserIdx and _fightEnemyIdx are
 * shared by all of these methods, and when one passes its party size, rewards are granted and the
 * result screen opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 챌린지 배틀 UI 파티 정보
/// </summary>
[Serializable]
public class ChallengeBattlePartyUi
{
    /// <summary>
    /// Parent for this side's spawned characters; CreateParty sets each one's local position and
    /// scale under it.
    /// </summary>
    public GameObject _charRootGo;
    /// <summary>
    /// One slider shared by every character on this side; each ChallengeCharCtrlData receives it,
    /// and OnClickStart makes it visible.
    /// </summary>
    public UISlider _charHpSlider;            // 캐릭터 hp
    public UILabel _heartLb;                  // 하트 Lb
    public UILabel _teamNameLb;               // 팀명 Lb
    public UILabel _charNameLb;               // 캐릭터명 Lb
    public UILabel _pointLb;                  // 포인트 Lb
}

/// <summary>
/// 챌린지 배틀 UI 컨트롤러
/// </summary>
public class ChallengeBattleUiCtrl : UiCtrl
{
    public ChallengeBattleBaseUi _baseUi;               // 기본 UI
    public ChallengeBattlePartyUi _userUi;              // 유저 파티 UI
    public ChallengeBattlePartyUi _enemyUi;             // 적 파티 UI
    /// <summary>
    /// Indexed first by party size minus one, then by slot: a party of 3 uses
    /// _charPosInfo[2]._charPos[0], [1] and [2], so each entry needs at least as many positions as
    /// its party size.
    /// </summary>
    public ChallengeCharPosInfo[] _charPosInfo;         // 캐릭터 좌표 정보
    public ChallengeCharScaleInfo[] _charScaleInfo;     // 캐릭터 스케일 정보
    /// <summary>
    /// Local point that both current fighters tween to; each side reads it relative to its own
    /// _charRootGo.
    /// </summary>
    public Vector3 _battlePosInfo;                      // 배틀 시 좌표 정보
    public MoveCarCtrl[] _moveCarCtrl;
    private ChallengeBattleUiData _uiData;              // UI 정보

    private List<ChallengeCharCtrl> _userParty = new List<ChallengeCharCtrl>();     // 유저 파티
    private List<ChallengeCharCtrl> _enemyParty = new List<ChallengeCharCtrl>();    // 적 파티
    /// <summary>
    /// Starts at 0 and only grows, by one per user death; once it reaches _userParty.Count,
    /// BattleStart ends the battle as a loss.
    /// </summary>
    private int _fightUserIdx;          // 현재 유저 인덱스
    /// <summary>
    /// Starts at 0 and grows by one per enemy death; once it reaches _enemyParty.Count, BattleStart
    /// ends the battle as a win.
    /// </summary>
    private int _fightEnemyIdx;         // 현재 적 인덱스

    /// <summary>
    /// Activate
    /// </summary>
    /// <param name="uiData">IUiData</param>
    public override void Activate(IUiData uiData)
    {
        // Hides the top UI for the battle; OnClickExit and the result screen send true to show it
        // again.
        LvEventMgr.SendTopUiActiveEvent(new LvEventMgr.TopUiActiveEventArgs(false));
        _uiData = uiData as ChallengeBattleUiData;
        SoundMgr.Instance.PlayBgm("PvPBattleBgm");
        SoundMgr.Instance.PlaySound("PvPBattleStart");
        // 파티 생성
        CreateParty();

        // PvP sorts and shows the parties in the GetPvPEnemy callback, once the enemy has come.
        if (_uiData._mode == ChallengeMode.Challenge)
        {
            // 캐릭터 순서 정렬
            SortChar();

            // UpdateUi reads both parties at index 0, so it has to run after CreateParty and
            // SortChar, and here the Challenge enemy party is already filled.
            UpdateUi();
        }
    }

    /// <summary>
    /// Builds both parties as ChallengeCharCtrl components, shuffling each list so characters land
    /// in random slots. Every character gets the same attack and death callbacks, which is how each
    /// fight reports back here. In PvP mode the enemy half is built inside the GetPvPEnemy
    /// callback, so _enemyParty can still be empty when this returns.
    /// </summary>
    private void CreateParty()
    {
        // 유저 파티 생성
        List<Character> charList = ClCtrl.Instance.GetCharList();
        // Shuffles in place by swapping two random positions once per element; the int overload of
        // Random.Range excludes its upper bound, so both indices stay within 0 to Count - 1, and a
        // pass that draws the same index twice leaves the list unchanged.
        for(int i = 0; i < charList.Count; i++)
        {
            // 셔플 넣기
            int randomIndex1 = UnityEngine.Random.Range(0, charList.Count);
            int randomIndex2 = UnityEngine.Random.Range(0, charList.Count);
            Character temp = charList[randomIndex1];
            charList[randomIndex1] = charList[randomIndex2];
            charList[randomIndex2] = temp;
        }
        for(int i = 0; i < charList.Count; i++)
        {
            PvPCharacter pvpChar = new PvPCharacter(charList[i]);
            CharDbData dbData = DbSingleton<CharDbMgr>.Instance.GetDbData(pvpChar._charId);

            // 캐릭터 생성
            GameObject charGo = PrefabFunc.InstantiatePrefab(dbData.path, _userUi._charRootGo);
            // Layout follows party size: with 4 characters, slot i reads
            // _charPosInfo[3]._charPos[i] and _charScaleInfo[3]._charScale[i].
            charGo.transform.localPosition = _charPosInfo[charList.Count - 1]._charPos[i];
            charGo.transform.localScale = _charScaleInfo[charList.Count - 1]._charScale[i];
            ChallengeCharCtrl charCtrl = charGo.AddComponent<ChallengeCharCtrl>();
            // The fourth argument counts down by creation order (100, 99, 98 and so on) and is
            // fixed before SortChar reorders the list.
            ChallengeCharCtrlData charCtrlData = new ChallengeCharCtrlData(PartySide.User, pvpChar, _userUi._charHpSlider, (100 - i), new ChallengeCharAtkCallBack(ChallengeCharAtkCallBack),
                                                new ChallengeCharDieCallBack(ChallengeCharDieCallBack));
            charCtrl.Init(charCtrlData);
            _userParty.Add(charCtrl);       // 유저 파티에 추가
        }

        // Challenge mode takes enemies as character ids from the current stage's enemyList; PvP
        // mode waits for the opponent's data.
        if (_uiData._mode == ChallengeMode.Challenge)
        {
            // 적 파티 생성
            StageDbData stageDbData = DbSingleton<StageDbMgr>.Instance.GetDbData(ClCtrl.Instance.GetChallengeStageId());
            List<int> enemyList = stageDbData.enemyList;

            for (int i = 0; i < enemyList.Count; i++)
            {
                // 셔플 넣기
                int randomIndex1 = UnityEngine.Random.Range(0, enemyList.Count);
                int randomIndex2 = UnityEngine.Random.Range(0, enemyList.Count);
                int temp = enemyList[randomIndex1];
                enemyList[randomIndex1] = enemyList[randomIndex2];
                enemyList[randomIndex2] = temp;
            }
            for (int i = 0; i < enemyList.Count; i++)
            {
                // Stage enemies are built from the stage id and a character id, unlike user
                // characters, which are built from Character objects.
                PvPCharacter pvpChar = new PvPCharacter(stageDbData.id, enemyList[i]);
                CharDbData dbData = DbSingleton<CharDbMgr>.Instance.GetDbData(pvpChar._charId);

                // 캐릭터 생성
                GameObject charGo = PrefabFunc.InstantiatePrefab(dbData.path, _enemyUi._charRootGo);
                charGo.transform.localPosition = _charPosInfo[enemyList.Count - 1]._charPos[i];
                charGo.transform.localScale = _charScaleInfo[enemyList.Count - 1]._charScale[i];
                ChallengeCharCtrl charCtrl = charGo.AddComponent<ChallengeCharCtrl>();
                ChallengeCharCtrlData charCtrlData = new ChallengeCharCtrlData(PartySide.Enemy, pvpChar, _enemyUi._charHpSlider, (100 - i), new ChallengeCharAtkCallBack(ChallengeCharAtkCallBack),
                                                    new ChallengeCharDieCallBack(ChallengeCharDieCallBack));
                charCtrl.Init(charCtrlData);
                _enemyParty.Add(charCtrl);       // 적 파티에 추가
            }
        }
        else
        {
            // 다른 유저 정보 가져오기
            ClCtrl.Instance.GetPvPEnemy((PlayerInfo enemyInfo) =>
            {
                // A null opponent counts as a failed fetch: no enemy is built, and the screen
                // returns to the main UI in Challenge mode.
                if (enemyInfo != null)
                {
                    List<Character> enemyCharList = enemyInfo._charList;
                    for (int i = 0; i < enemyCharList.Count; i++)
                    {
                        // 셔플 넣기
                        int randomIndex1 = UnityEngine.Random.Range(0, enemyCharList.Count);
                        int randomIndex2 = UnityEngine.Random.Range(0, enemyCharList.Count);
                        Character temp = enemyCharList[randomIndex1];
                        enemyCharList[randomIndex1] = enemyCharList[randomIndex2];
                        enemyCharList[randomIndex2] = temp;
                    }
                    for (int i = 0; i < enemyCharList.Count; i++)
                    {
                        PvPCharacter pvpChar = new PvPCharacter(enemyCharList[i], enemyInfo);
                        CharDbData dbData = DbSingleton<CharDbMgr>.Instance.GetDbData(pvpChar._charId);

                        // 캐릭터 생성
                        GameObject charGo = PrefabFunc.InstantiatePrefab(dbData.path, _enemyUi._charRootGo);
                        charGo.transform.localPosition = _charPosInfo[enemyCharList.Count - 1]._charPos[i];
                        charGo.transform.localScale = _charScaleInfo[enemyCharList.Count - 1]._charScale[i];
                        ChallengeCharCtrl charCtrl = charGo.AddComponent<ChallengeCharCtrl>();
                        ChallengeCharCtrlData charCtrlData = new ChallengeCharCtrlData(PartySide.Enemy, pvpChar, _enemyUi._charHpSlider, (100 - i), new ChallengeCharAtkCallBack(ChallengeCharAtkCallBack),
                                                            new ChallengeCharDieCallBack(ChallengeCharDieCallBack));
                        charCtrl.Init(charCtrlData);
                        _enemyParty.Add(charCtrl);       // 적 파티에 추가
                    }
                    // Sorting and the first UI update happen here because only now is _enemyParty
                    // filled.
                    SortChar();
                    UpdateUi();
                }
                else
                {
                    // 망했으면 토스트 메시지 띄우고 돌려보낸다.
                    PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("network_error"), ToastStatus.Negative);
                    LvEventMgr.SendMoveUiEvent(new LvEventMgr.MoveUiEventArgs(UiId.ChallengeMainUi, new ChallengeMainUiData(ChallengeMode.Challenge,
                        Result.None)));
                }
            });
        }
    }

    // 정렬
    private void SortChar()
    {
        // The fight order is fixed here: the lowest total point is index 0 and fights first.
        _userParty.Sort((left, right) => {
            // Ascending by total point, so points 900, 1200 and 800 order as 800, 900, 1200;
            // List.Sort is unstable, so characters with equal points may come out in either order.
            return left.GetPvPChar()._finalStat.GetTotalPoint().CompareTo(right.GetPvPChar()._finalStat.GetTotalPoint());
        });

        _enemyParty.Sort((left, right) => {
            return left.GetPvPChar()._finalStat.GetTotalPoint().CompareTo(right.GetPvPChar()._finalStat.GetTotalPoint());
        });
    }

    /// <summary>
    /// Refreshes the shared labels and the panels of the current user and enemy fighters; both
    /// parties need a member at the current indices.
    /// </summary>
    private void UpdateUi()
    {
        UpdateUiOfBase();
        UpdateUiOfUser();
        UpdateUiOfEnemy();
    }

    // 공통 UI
    private void UpdateUiOfBase()
    {
        // 챌린지는 스테이지 정보
        if (_uiData._mode == ChallengeMode.Challenge)
        {
            int currentStageId = ClCtrl.Instance.GetChallengeStageId();
            StageDbData stageDbData = DbSingleton<StageDbMgr>.Instance.GetDbData(currentStageId);

            PvPInfo pvpInfo = ClCtrl.Instance.GetPvPInfo();

            _baseUi._areaNameLb.text = CapDbMgr.GetCap(stageDbData.areaCapId);
            // Rounds before the stage's last one show their round number; the last round shows the
            // closing title instead.
            _baseUi._roundNameLb.text = DbSingleton<StageDbMgr>.Instance.IsLastRound(currentStageId) == false ? CapDbMgr.GetCap("round_title", stageDbData.round) : CapDbMgr.GetCap("round_end_title");
            _userUi._teamNameLb.text = CapDbMgr.GetCap("area_round_name", pvpInfo._teamName);
            _enemyUi._teamNameLb.text = CapDbMgr.GetCap("area_round_name", CapDbMgr.GetCap(stageDbData.roundCapId));
            _baseUi._backSp.spriteName = "ChallengeStageBg00";
            for(int i = 0; i < _moveCarCtrl.Length; i++)
            {
                // Challenge mode passes false here; the PvP branch and
                // ChallengeMainUiCtrl.ModeUiUpdate pass true for PvP.
                _moveCarCtrl[i].Init(false);
            }
        }
        // PvP 는 pvp 정보
        else
        {
            // PvP labels are set inside a GetPvPEnemy callback, with the same failure handling as
            // CreateParty.
            ClCtrl.Instance.GetPvPEnemy((PlayerInfo enemyInfo) =>
            {
                if (enemyInfo != null)
                {
                    PvPInfo pvpInfo = ClCtrl.Instance.GetPvPInfo();

                    int pvplastRound = SettingMgr.Instance._settingData._pvpData.GetPvPLastRound();
                    // Rounds below the configured last round show their number, and the last round
                    // and beyond show the end title; with a last round of 5, round 4 shows its
                    // number and round 5 the end title.
                    string roundName = pvpInfo._round < pvplastRound ? CapDbMgr.GetCap("round_title", pvpInfo._round) : CapDbMgr.GetCap("pvp_round_end_title");

                    _baseUi._areaNameLb.text = CapDbMgr.GetCap("pvp_msg_title", pvpInfo._pvpRound);
                    _baseUi._roundNameLb.text = roundName;
                    _userUi._teamNameLb.text = CapDbMgr.GetCap("area_round_name", pvpInfo._teamName);
                    _enemyUi._teamNameLb.text = CapDbMgr.GetCap("area_round_name", enemyInfo._teamName);
                    _baseUi._backSp.spriteName = "ChallengeStageBg01";
                    for (int i = 0; i < _moveCarCtrl.Length; i++)
                    {
                        _moveCarCtrl[i].Init(true);
                    }
                }
                else
                {
                    // 망했으면 토스트 메시지 띄우고 돌려보낸다.
                    PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("network_error"), ToastStatus.Negative);
                    LvEventMgr.SendMoveUiEvent(new LvEventMgr.MoveUiEventArgs(UiId.ChallengeMainUi, new ChallengeMainUiData(ChallengeMode.Challenge,
                        Result.None)));
                }
            });
        }
    }

    // 유저 UI
    private void UpdateUiOfUser()
    {
        // Valid only while _fightUserIdx < _userParty.Count; BattleStart checks this before
        // calling it.
        PvPCharacter userChar = _userParty[_fightUserIdx].GetPvPChar();
        UpdateUiOfChar(userChar, _userUi);
    }

    // 적 UI
    private void UpdateUiOfEnemy()
    {
        PvPCharacter enemyChar = _enemyParty[_fightEnemyIdx].GetPvPChar();
        UpdateUiOfChar(enemyChar, _enemyUi);
    }

    // 캐릭터에 따른 UI 표시
    private void UpdateUiOfChar(PvPCharacter charInfo, ChallengeBattlePartyUi partyUi)
    {
        CharDbData dbData = DbSingleton<CharDbMgr>.Instance.GetDbData(charInfo._charId);
        partyUi._heartLb.text = CapDbMgr.GetCap("value_percent", charInfo._heartValue);
        // A heart value of 0 or more gets the plus colour, and anything below 0 gets the minus
        // colour.
        partyUi._heartLb.color = charInfo._heartValue >= 0 ? SettingMgr.Instance._colorData._heartPlusColor : SettingMgr.Instance._colorData._heartMinusColor;
        partyUi._charNameLb.text = CapDbMgr.GetCap(dbData.nameCapId);
        // Groups thousands: 1234567 shows as 1,234,567, and 0 shows as 0.
        partyUi._pointLb.text = string.Format("{0:##,##0}", charInfo._finalStat.GetTotalPoint());
    }

    /// <summary>
    /// 배틀 실행
    /// </summary>
    private void BattleStart()
    {
        // A side whose index has reached its count has no fighter left. The enemy side is checked
        // first, so that case is a win even if the user side is also out.
        Result battleResult = Result.None;

        if (_enemyParty.Count <= _fightEnemyIdx)
        {
            battleResult = Result.Win;
        }
        else if (_userParty.Count <= _fightUserIdx)
        {
            battleResult = Result.Lose;
        }

        // 전투 가능하면 BattleState로 변경
        if (battleResult == Result.None)
        {
            // 유저 파티원 위치 변경
            _userParty[_fightUserIdx].transform.localScale = Vector3.one;
            // Scale is reset to Vector3.one first; the new TweenPosition then moves the fighter
            // from its slot position to _battlePosInfo over 0.1 seconds.
            TweenPosition userTween = _userParty[_fightUserIdx].gameObject.AddComponent<TweenPosition>();
            userTween.from = _userParty[_fightUserIdx].transform.localPosition;
            userTween.to = _battlePosInfo;
            userTween.duration = 0.1f;
            userTween.PlayForward();

            // 적 파티원 위치 변경
            _enemyParty[_fightEnemyIdx].transform.localScale = Vector3.one;
            TweenPosition enemyTween = _enemyParty[_fightEnemyIdx].gameObject.AddComponent<TweenPosition>();
            enemyTween.from = _enemyParty[_fightEnemyIdx].transform.localPosition;
            enemyTween.to = _battlePosInfo;
            enemyTween.duration = 0.1f;
            enemyTween.PlayForward();

            // BattleDelay waits 0.05 seconds, which is shorter than the 0.1-second tweens, before
            // switching both current fighters to Battle state.
            StartCoroutine(BattleDelay());

            // The panels switch to the new fighters straight away, before the delay ends.
            UpdateUiOfUser();
            UpdateUiOfEnemy();
        }
        else
        {
            // 전투 후 보상 지급 로직
            StageReward stageReward = new StageReward();
            if (_uiData._mode == ChallengeMode.Challenge)
            {
                int currentStageId = ClCtrl.Instance.GetChallengeStageId();
                StageDbData stageDbData = DbSingleton<StageDbMgr>.Instance.GetDbData(currentStageId);

                if (battleResult == Result.Win)
                {
                    stageReward = stageDbData.winReward;
                    ViewFunc.TakeStageReward(stageDbData.winReward);
                    ClCtrl.Instance.ChallengeStageClear(GetUserTotalPoint());
                }
                else
                {
                    stageReward = stageDbData.loseReward;
                    ViewFunc.TakeStageReward(stageDbData.loseReward);
                    ClCtrl.Instance.ChallengeLose();
                }
            }
            else
            {
                PvPInfo pvpInfo = ClCtrl.Instance.GetPvPInfo();
                // Rounds count from 1, so round 1 reads _reward[0] and round 3 reads _reward[2];
                // the table needs an entry for each round that can be reached.
                int reward = (battleResult == Result.Win) ? SettingMgr.Instance._settingData._pvpData._reward[pvpInfo._round - 1]._winCash :
                                                        SettingMgr.Instance._settingData._pvpData._reward[pvpInfo._round - 1]._loseCash;

                stageReward.type = 1;
                stageReward.value = reward;
                ClCtrl.Instance.PvPEnd(battleResult, GetUserTotalPoint());
            }

            // 승패 결과 이동
            ChallengeResultUiData uiData = new ChallengeResultUiData(_uiData._mode, battleResult, _baseUi._areaNameLb.text, _baseUi._roundNameLb.text, _userParty[0].GetPvPChar()._heartValue, stageReward);
            LvEventMgr.SendMoveUiEvent(new LvEventMgr.MoveUiEventArgs(UiId.ChallengeResultUi, uiData));
        }
    }

    private IEnumerator BattleDelay()
    {
        yield return new WaitForSeconds(0.05f);
        // 유저 상태 변경
        _userParty[_fightUserIdx].StateChange(ChallengeCharState.Battle);

        // 적 상태 변경
        _enemyParty[_fightEnemyIdx].StateChange(ChallengeCharState.Battle);
    }

    /// <summary>
    /// Adds the total points of every user character, including those already defeated; an empty
    /// party gives 0.
    /// </summary>
    private int GetUserTotalPoint()
    {
        int point = 0;
        for(int i = 0; i < _userParty.Count; i++)
        {
            point += _userParty[i].GetPvPChar()._finalStat.GetTotalPoint();
        }
        return point;
    }

    /// <summary>
    /// 나가기 버튼
    /// </summary>
    public void OnClickExit()
    {
        LvEventMgr.SendTopUiActiveEvent(new LvEventMgr.TopUiActiveEventArgs(true));
        // Returns to the main UI in the current mode with no result, after showing the top UI that
        // Activate hid.
        LvEventMgr.SendMoveUiEvent(new LvEventMgr.MoveUiEventArgs(UiId.ChallengeMainUi, new ChallengeMainUiData(_uiData._mode, Result.None)));
    }

    /// <summary>
    /// 시작 버튼
    /// </summary>
    public void OnClickStart()
    {
        SoundMgr.Instance.PlaySound("Start");
        // With the start button hidden, the battle chain can be started only once from this
        // handler.
        NGUITools.SetActive(_baseUi._startBtnGo, false);
        NGUITools.SetActive(_userUi._charHpSlider.gameObject, true);
        NGUITools.SetActive(_enemyUi._charHpSlider.gameObject, true);
        BattleStart();
    }

    /// <summary>
    /// 챌린지 캐릭터 공격 콜백
    /// </summary>
    public void ChallengeCharAtkCallBack(ChallengeCharAtkData atkData)
    {
        // 공격을 받을 주체의 따라서 데미지를 받는 처리
        ChallengeCharCtrl charCtrl = atkData._side == PartySide.User ? _enemyParty[_fightEnemyIdx] : _userParty[_fightUserIdx];
        // _side names the attacker: a User attack damages the current enemy fighter, and any other
        // side damages the current user fighter.
        charCtrl.Damaged(atkData);
    }

    /// <summary>
    /// 챌린지 캐릭터 사망 콜백
    /// </summary>
    public void ChallengeCharDieCallBack(ChallengeCharCtrl charCtrl)
    {
        // 사망한 주체를 식별
        if (charCtrl.GetSide() == PartySide.User)
        {
            // The survivor goes back to Wait and keeps its slot, while the dead side's index moves
            // on to its next character.
            _enemyParty[_fightEnemyIdx].StateChange(ChallengeCharState.Wait);
            _fightUserIdx++;
        }
        else
        {
            _userParty[_fightUserIdx].StateChange(ChallengeCharState.Wait);
            _fightEnemyIdx++;
        }
        // NextBattle waits 0.25 seconds and then calls BattleStart. For example, with 3 users the
        // third user death sets _fightUserIdx to 3, so that call ends the battle as a loss.
        StartCoroutine(NextBattle());
    }

    /// <summary>
    /// 다음 배틀로 넘김
    /// </summary>
    /// <returns></returns>
    private IEnumerator NextBattle()
    {
        yield return new WaitForSeconds(0.25f);
        BattleStart();
    }
}
