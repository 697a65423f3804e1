using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 클라이언트 로직 컨트롤러
/// </summary>
public class ClCtrl
{
    #region 멤버변수
    /// <summary>클라이언트 로직.</summary>
    private ClientLogic _clientLogic;
    /// <summary>클라이언트 로직 컨트롤러.</summary>
    private static ClCtrl _instance;
    #endregion

    #region 생성자
    /// <summary>
    /// Public constructor, so instances other than the shared one can be created; only the instance
    /// returned by Instance receives a ClientLogic from ClientLogic.Init.
    /// </summary>
    public ClCtrl() { }
    #endregion

    #region 프로퍼티
    /// <summary>클라이언트 로직 컨트롤러.</summary>
    public static ClCtrl Instance
    {
        // Lazy creation without a lock, so the first access must happen on one thread (the Unity
        // main thread) or two instances could be created and one of them would never get a
        // ClientLogic.
        get
        {
            // The instance exists before any ClientLogic is attached, so every forwarding method
            // that reads _clientLogic without a null check throws NullReferenceException until
            // SetClientLogic has run.
            if (_instance == null)
            {
                _instance = new ClCtrl();
            }
            return _instance;
        }
    }
    #endregion

    #region 메소드
    /// <summary>
    /// 클라이언트 로직 정보 설정 
    /// </summary>
    public void SetClientLogic(ClientLogic clientLogic)
    {
        // Replaces any earlier ClientLogic; a second Init call makes every later call go to the
        // newer set of managers.
        this._clientLogic = clientLogic;
    }

    /// <summary>
    /// 클라이언트 로직 정보 가져오기 
    /// </summary>
    public ClientLogic GetClientLogic()
    {
        return this._clientLogic;
    }

    /// <summary>
    /// 캐릭터, 정수기 정보 조회
    /// </summary>
    public CharStatus GetCharStatus()
    {
        // No null check here or in most methods below: calling before ClientLogic.Init fails with
        // NullReferenceException rather than returning a default.
        return _clientLogic._charMgr.GetCharStatus();
    }

    /// <summary>
    /// 캐릭터, 정수기 정보 설정
    /// </summary>
    public void SetCharStatus(CharStatus charStatus)
    {
        _clientLogic._charMgr.SetCharStatus(charStatus);
    }


    /// <summary>
    /// 캐릭터 리스트 조회
    /// </summary>
    public List<Character> GetCharList()
    {
        return _clientLogic._charMgr.GetCharList();
    }

    /// <summary>
    /// 캐릭터 구매
    /// </summary>
    /// <param name="charId">구매할 캐릭터 아이디.</param>
    /// <param name="isNocost">캐시 소모여부. true 캐시 소모하지 않음.</param>
    public void BuyChar(int charId, bool isNocost = false)
    {
        // The buy event is raised after the manager call returns, so listeners read the updated
        // character list; if BuyChar throws, no event is sent.
        _clientLogic._charMgr.BuyChar(charId, isNocost);

        // 캐릭터 구매 이벤트 발송
        LvEventMgr.SendCharBuyEvent();
    }

    /// <summary>
    /// 캐릭터 스킨 구매
    /// </summary>
    /// <param name="charId">스킨을 구매할 캐릭터 아이디.</param>
    /// <param name="buySkin">구매할 스킨.</param>
    /// <param name="isNoCost">캐시 소모여부. true 캐시 소모하지 않음.</param>
    public void BuySkin(int charId, CharSkin buySkin, bool isNoCost = false)
    {
        // Buying and equipping a skin both raise the same skin-change event, so listeners cannot
        // tell the two apart from the event alone.
        _clientLogic._charMgr.BuySkin(charId, buySkin, isNoCost);

        // 캐릭터 스킨 변경 이벤트 발송
        LvEventMgr.SendCharSkinChangeEvent();
    }

    /// <summary>
    /// 캐릭터 스킨 교체
    /// </summary>
    /// <param name="charId">스킨을 적용시킬 캐릭터 아이디.</param>
    /// <param name="equipSkin">교체할 스킨.</param>
    public void EquipSkin(int charId, CharSkin equipSkin)
    {
        _clientLogic._charMgr.EquipSkin(charId, equipSkin);

        // 캐릭터 스킨 변경 이벤트 발송
        LvEventMgr.SendCharSkinChangeEvent();
    }

    /// <summary>캐릭터 정보 조회.</summary>
    /// <param name="id">캐릭터 Id.</param>
    /// <returns>결과가 없으면 null.</returns>
    public Character GetCharacter(int id)
    {
        return _clientLogic._charMgr.GetCharacter(id);
    }

    /// <summary>캐릭터 소유 여부.</summary>
    /// <returns>true 캐릭터 보유.</returns>
    public bool IsExistChar(int charId)
    {
        return _clientLogic._charMgr.IsExistChar(charId);
    }

    /// <summary>캐릭터 강화.</summary>
    /// <param name="charId">캐릭터 아이디.</param>
    /// <param name="charEnhanceType">캐릭터 강화대상(공,체,스)</param>
    public void EnhanceChar(int charId, CharEnhanceType charEnhanceType)
    {
        // Unlike buying, enhancing sends no event, so any interface showing stats must refresh on
        // its own.
        _clientLogic._charMgr.EnhanceChar(charId, charEnhanceType);
    }

    /// <summary>샌드백 Id 조회</summary>
    /// <returns>샌드백 Id.</returns>
    public int GetSandbagId()
    {
        return _clientLogic._playerMgr.GetSandbagId();
    }

    /// <summary>샌드백 Id 설정</summary>
    public void SetSandbagId(int sandbagId)
    {
        _clientLogic._playerMgr.SetSandbagId(sandbagId);
    }

    /// <summary>유저의 샌드백 레벨업</summary>
    public void SandbagLvUp()
    {
        // Level-up raises the sandbag change event, while SetSandbagId does not; loading a saved
        // id therefore does not notify listeners.
        _clientLogic._playerMgr.SandbagLvUp();

        // 샌드백 변경 이벤트 발송
        LvEventMgr.SendSandbagChangeEvent();
    }

    /// <summary>캐쉬 개수 조회.</summary>
    /// <returns>캐쉬 개수.</returns>
    public long GetCash()
    {
        return _clientLogic._playerMgr.GetCash();
    }

    /// <summary>캐쉬 개수 설정.</summary>
    /// <param name="cash">캐쉬 개수.</param>
    public void SetCash(long cash)
    {
        // SetCash sends no event and CashChange does, so use SetCash for loading saved state and
        // CashChange for in-game changes the interface must show.
        _clientLogic._playerMgr.SetCash(cash);
    }

    /// <summary>캐쉬 개수 변경.</summary>
    /// <param name="changeCash">변경할 개수.</param>
    public void CashChange(long changeCash)
    {
        // changeCash is a delta; the event fires after the manager applies it, so listeners
        // reading GetCash see the new total.
        _clientLogic._playerMgr.CashChange(changeCash);

        // 캐쉬 변경 이벤트 발송
        LvEventMgr.SendCashChangeEvent();
    }

    /// <summary>코인 개수 조회.</summary>
    /// <returns>코인 개수.</returns>
    public long GetCoin()
    {
        return _clientLogic._playerMgr.GetCoin();
    }

    /// <summary>코인 개수 설정.</summary>
    /// <param name="coin">코인 개수.</param>
    public void SetCoin(long coin)
    {
        // Same split as cash: SetCoin is silent, CoinChange notifies.
        _clientLogic._playerMgr.SetCoin(coin);
    }

    /// <summary>코인 개수 변경.</summary>
    /// <param name="changeCoin">변경할 개수.</param>
    public void CoinChange(long changeCoin)
    {
        // The event follows the manager update so GetCoin already returns the new value inside
        // handlers.
        _clientLogic._playerMgr.CoinChange(changeCoin);

        // 코인 변경 이벤트 발송
        LvEventMgr.SendCoinChangeEvent();
    }

    /// <summary>자동 획득 레벨 조회</summary>
    /// <returns>자동 획득 레벨.</returns>
    public int GetAutoGetLv()
    {
        return _clientLogic._playerMgr.GetAutoGetLv();
    }

    /// <summary>자동 획득 레벨 설정</summary>
    public void SetAutoGetLv(int autoGetLv)
    {
        _clientLogic._playerMgr.SetAutoGetLv(autoGetLv);
    }

    /// <summary>자동 획득 레벨 업</summary>
    public void AutoGetLvUp()
    {
        // The level-up methods for auto-get, madness and auto-punch send no events; callers must
        // refresh the interface themselves.
        _clientLogic._playerMgr.AutoGetLvUp();
    }

    /// <summary>광기 지속 시간 레벨 조회</summary>
    /// <returns>광기 지속 시간 레벨.</returns>
    public int GetMadnessSkillLv()
    {
        return _clientLogic._playerMgr.GetMadnessSkillLv();
    }

    /// <summary>광기 지속 시간 레벨 설정</summary>
    public void SetMadnessSkillLv(int madnessSkillLv)
    {
        _clientLogic._playerMgr.SetMadnessSkillLv(madnessSkillLv);
    }

    /// <summary>광기 지속 시간 레벨 업</summary>
    public void MadnessSkillLvUp()
    {
        _clientLogic._playerMgr.MadnessSkillLvUp();
    }

    /// <summary>자동 타격 레벨 조회</summary>
    /// <returns>자동 타격 레벨.</returns>
    public int GetAutoPunchLv()
    {
        return _clientLogic._playerMgr.GetAutoPunchLv();
    }

    /// <summary>자동 타격 레벨 설정</summary>
    public void SetAutoPunchLv(int autoPunchLv)
    {
        _clientLogic._playerMgr.SetAutoPunchLv(autoPunchLv);
    }

    /// <summary>자동 타격 레벨 업</summary>
    public void AutoPunchLvUp()
    {
        _clientLogic._playerMgr.AutoPunchLvUp();
    }

    /// <summary>유져 설정 상태를 반환한다.</summary>
    public SettingSaveData GetSettingSaveData()
    {
        return _clientLogic._playerMgr.GetSettingSaveData();
    }

    /// <summary>유져 설정 상태를 설정한다.</summary>
    public void SetSettingSaveData(SettingSaveData settingSaveData)
    {
        _clientLogic._playerMgr.SetSettingSaveData(settingSaveData);
    }

    /// <summary>액티브 스킬 남은 시간 Get</summary>
    /// <param name="actSkillType">액티브 스킬 종류.</param>
    public long GetActSkillRemainTime(ActSkillType actSkillType)
    {
        return _clientLogic._playerMgr.GetActSkillRemainTime(actSkillType);
    }

    /// <summary>액티브 스킬 남은 시간 Set</summary>
    /// <param name="actSkillType">액티브 스킬 종류.</param>
    /// <param name="remainTime">남은 시간 (초단위).</param>
    public void SetActSkillRemainTime(ActSkillType actSkillType, long remainTime)
    {
        // Guarded, so this may be called before Init without throwing; the value is then dropped,
        // not stored for later.
        if (_clientLogic != null)
        {
            _clientLogic._playerMgr.SetActSkillRemainTime(actSkillType, remainTime);
        }
    }

    /// <summary>액티브 스킬 상태.</summary>
    /// <param name="type">타입.</param>
    /// <returns>true 스킬 사용중.</returns>
    public bool GetActSkillStatus(ActSkillType type)
    {
        // Before Init every skill reads as not active instead of throwing.
        if (_clientLogic == null)
        {
            return false;
        }

        return _clientLogic._battleMgr.GetActSkillStatus(type);
    }

    /// <summary>액티브 스킬 상태 설정.</summary>
    /// <param name="type">타입.</param>
    /// <param name="isActSkillActive">true 스킬 사용중.</param>
    public void SetActSkillStatus(ActSkillType type, bool isActSkillActive)
    {
        // Not guarded like GetActSkillStatus, so setting a status before Init throws; the event
        // carries the type and new state so listeners need not query back.
        _clientLogic._battleMgr.SetActSkillStatus(type, isActSkillActive);

        // 액티브 스킬 상태 변경 이벤트 발송
        LvEventMgr.SendActSkillStatusEvent(new LvEventMgr.ActSkillStatusEventArgs(type, isActSkillActive));
    }

    /// <summary>샌드백 상태.</summary>
    /// <returns>샌드백 상태.</returns>
    public SandbagStatus GetSandbagStatus()
    {
        return _clientLogic._battleMgr.GetSandbagStatus();
    }

    /// <summary>샌드백 상태 설정.</summary>
    /// <param name="status">샌드백 상태.</param>
    public void SetSandbagStatus(SandbagStatus status)
    {
        _clientLogic._battleMgr.SetSandbagStatus(status);
    }

    /// <summary>챌린지 스테이지 Id.</summary>
    /// <returns>스테이지 Id.</returns>
    public int GetChallengeStageId()
    {
        return _clientLogic._challengeMgr.GetChallengeStageId();
    }

    /// <summary>챌린지 스테이지 클리어.</summary>
    /// <param name="powerPoint">어택7포인트.</param>
    public void ChallengeStageClear(int powerPoint)
    {
        _clientLogic._challengeMgr.ChallengeStageClear(powerPoint);
    }

    /// <summary>챌린지 정보 반환.</summary>
    public ChallengeBaseInfo GetChallengeBaseInfo()
    {
        return _clientLogic._challengeMgr.GetChallengeBaseInfo();
    }

    /// <summary>챌린지 정보 설정.</summary>
    /// <param name="challengeBaseInfo">챌린지 시 필요한 정보.</param>
    public void SetChallengeBaseInfo(ChallengeBaseInfo challengeBaseInfo)
    {
        _clientLogic._challengeMgr.SetChallengeBaseInfo(challengeBaseInfo);
    }

    /// <summary>챌린지 패배.</summary>
    public void ChallengeLose()
    {
        _clientLogic._challengeMgr.ChallengeLose();
    }

    /// <summary>챌린지 입장권 최대치.</summary>
    /// <returns>True 최대치.</returns>
    public bool IsChallengeTicketMax()
    {
        return _clientLogic._challengeMgr.IsChallengeTicketMax();
    }

    /// <summary>챌린지 입장권 개수 반환.</summary>
    public int GetChallengeTicketCnt()
    {
        return _clientLogic._challengeMgr.GetChallengeTicketCnt();
    }

     /// <summary>챌린지 입장권 다음 충전 시간 계산.</summary>
    public int GetChallengeChargeRemainSec()
    {
        return _clientLogic._challengeMgr.GetChallengeChargeRemainSec();
    }

    /// <summary>챌린지 입장권 계산하여 변경하기.</summary>
    public void ChallengeTicketCalc()
    {
        _clientLogic._challengeMgr.ChallengeTicketCalc();
    }

    /// <summary>챌린지 입장권 강제 개수 변경.</summary>
    /// <param name="changeTicket">변경 할 개수.</param>
    public void ChallengeTicketChange(int changeTicket)
    {
        // Sets the ticket count directly, unlike ChallengeTicketCalc, which derives it from
        // elapsed time.
        _clientLogic._challengeMgr.ChallengeTicketChange(changeTicket);
    }

    /// <summary>챌린지 전적 조회하기.</summary>
    public ChallengeHistory GetChallengeHistory()
    {
        return _clientLogic._challengeMgr.GetChallengeHistory();
    }

    /// <summary>챌린지 전적 추가.</summary>
    public void AddChallengeHistory(ChallengeHistoryItem historyItem)
    {
        _clientLogic._challengeMgr.AddChallengeHistory(historyItem);
    }

    /// <summary>PvP정보 반환.</summary>
    public PvPInfo GetPvPInfo()
    {
        return _clientLogic._pvpMgr.GetPvPInfo();
    }

    /// <summary>PvP정보 설정.</summary>
    /// <param name="pvpInfo">PvP 정보 데이터.</param>
    public void SetPvPInfo(PvPInfo pvpInfo)
    {
        _clientLogic._pvpMgr.SetPvPInfo(pvpInfo);
    }

    /// <summary>PvP입장권 반환.</summary>
    public PvPTicketInfo GetPvPTicketInfo()
    {
        return _clientLogic._pvpMgr.GetPvPTicketInfo();
    }

    /// <summary>PvP상대 반환하기.</summary>
    /// <param name="resultCb">결과 콜백.</param>
    public void GetPvPEnemy(PvPEnemyCallBack resultCb)
    {
        // The result arrives through resultCb, not as a return value, so code after this call
        // cannot rely on the enemy being known yet.
        _clientLogic._pvpMgr.GetPvPEnemy(resultCb);
    }

    /// <summary>PvP티켓개수 변경.</summary>
    /// <param name="changeTicket">변경할 개수.</param>
    public void PvPTicketChange(int changeTicket)
    {
        _clientLogic._pvpMgr.PvPTicketChange(changeTicket);
    }

    /// <summary>PvP입장권 최대치.</summary>
    /// <returns>True 최대치.</returns>
    public bool IsPvPTicketMax()
    {
        return _clientLogic._pvpMgr.IsPvPTicketMax();
    }

    /// <summary>PvP남은시간에 따른 입장권 반환량 계산.</summary>
    public void PvPTicketCalc()
    {
        _clientLogic._pvpMgr.PvPTicketCalc();
    }

    /// <summary>PvP입장권 충전 남은시간 반환하기.</summary>
    /// <returns>남은 충전시간.</returns>
    public int GetPvPChargeRemainSec()
    {
        return _clientLogic._pvpMgr.GetPvPChargeRemainSec();
    }

    /// <summary>PvP상대 다른팀으로 변경.</summary>
    /// <param name="resultCb">결과 콜백.</param>
    public void PvPEnemyChange(PvPEnemyCallBack resultCb)
    {
        // Result is also delivered only through resultCb.
        _clientLogic._pvpMgr.PvPEnemyChange(resultCb);
    }

    /// <summary>PvP시작.</summary>
    public void PvPStart()
    {
        _clientLogic._pvpMgr.PvPStart();
    }

    /// <summary>PvP끝.</summary>
    /// <param name="result">전투 결과.</param>
    /// <param name="powerPoint">어택7포인트.</param>
    public void PvPEnd(Result result, int powerPoint)
    {
        _clientLogic._pvpMgr.PvPEnd(result, powerPoint);
    }

    /// <summary>TEAM이름 저장.</summary>
    /// <param name="teamName">TEAM 이름.</param>
    public void TeamNameSave(string teamName)
    {
        _clientLogic._pvpMgr.TeamNameSave(teamName);
    }

    /// <summary>PvP관련 기획팀이 쓰는 특수 로그 출력 명시.</summary>
    public void PvPMsgShow()
    {
        _clientLogic._pvpMgr.PvPMsgShow();
    }

    /// <summary>PvP랭킹 정보 반환.</summary>
    /// <param name="type">랭킹타입.</param>
    /// <param name="resultCb">결과 콜백.</param>
    public void GetPvPRankInfo(PvPRankingType type, PvPRankInfoCallBack resultCb)
    {
        _clientLogic._pvpMgr.GetPvPRankInfo(type, resultCb);
    }

    /// <summary>인벤 정보 반환.</summary>
    public InvenItem GetInvenItem()
    {
        return _clientLogic._itemMgr.GetInvenItem();
    }

    /// <summary>인벤 정보 설정.</summary>
    /// <param name="invenItem">인벤 정보 데이터.</param>
    public void SetInvenItem(InvenItem invenItem)
    {
        _clientLogic._itemMgr.SetInvenItem(invenItem);
    }

    /// <summary>인벤토리 슬롯 개수 반환.</summary>
    public InvenSize GetInvenSize()
    {
        return _clientLogic._itemMgr.GetInvenSize();
    }

    /// <summary>인벤토리 슬롯 개수 설정.</summary>
    /// <param name="invenSize">인벤 슬롯 개수 데이터.</param>
    public void SetInvenSize(InvenSize invenSize)
    {
        _clientLogic._itemMgr.SetInvenSize(invenSize);
    }

    /// <summary>장착된 아이템 Id 받아오기.</summary>
    /// <param name="parts">아이템 종류.</param>
    /// <returns>아이템 Id.</returns>
    public int GetEquipItemId(ItemParts parts)
    {
        return _clientLogic._itemMgr.GetEquipItemId(parts);
    }

    /// <summary>전체 아이템 리스트에서 원하는 파츠아이템 리스트로 반환.</summary>
    /// <param name="parts">아이템 종류.</param>
    /// <returns>아이템 리스트.</returns>
    public List<Item> GetItemListByParts(ItemParts parts)
    {
        return _clientLogic._itemMgr.GetItemListByParts(parts);
    }

    /// <summary>파츠별 인벤에 아이템을 추가할 수 있는지.</summary>
    /// <param name="parts">아이템 종류.</param>
    public bool IsPossibleAddItem(ItemParts parts)
    {
        return _clientLogic._itemMgr.IsPossibleAddItem(parts);
    }

    /// <summary>인벤에 아이템 추가.</summary>
    /// <param name="itemId">아이템 Id.</param>
    public void AddItem(int itemId)
    {
        // Adding an item raises the item status event with null arguments, so handlers must accept
        // a null payload; UpgradeItem below raises no event.
        _clientLogic._itemMgr.AddItem(itemId);

        // Sent after the item is added so handlers see the new inventory.
        LvEventMgr.SendItemStatusChangeEvent(null);
    }

    /// <summary>아이템 강화가 가능한 상황인지.</summary>
    /// <param name="itemId">아이템 Id.</param>
    /// <returns>true 강화가 가능.</returns>
    public bool IsPossibleUpgradeItem(int itemId)
    {
        return _clientLogic._itemMgr.IsPossibleUpgradeItem(itemId);
    }

    /// <summary>아이템 강화.</summary>
    /// <param name="itemId">아이템 Id.</param>
    public void UpgradeItem(int itemId)
    {
        _clientLogic._itemMgr.UpgradeItem(itemId);
    }

    /// <summary>인벤토리를 확장.</summary>
    /// <param name="parts">파츠.</param>
    public void InvenSizeLvUp(ItemParts parts)
    {
        _clientLogic._itemMgr.InvenSizeLvUp(parts);
    }

    /// <summary>인벤 슬롯 개수 반환.</summary>
    public int GetInvenSize(ItemParts parts)
    {
        // Overload of GetInvenSize by part; returns a count, while the parameterless overload
        // returns the whole InvenSize data.
        return _clientLogic._itemMgr.GetInvenSize(parts);
    }

    /// <summary>인벤토리 슬롯 레벨 반환.</summary>
    /// <param name="parts">장비파츠 타입.</param>
    public int GetInvenSizeLv(ItemParts parts)
    {
        return _clientLogic._itemMgr.GetInvenSizeLv(parts);
    }

    /// <summary>장비 탭 설정.</summary>
    /// <param name="itemtap">아이템 파츠.</param>
    public void SetItemTap(ItemParts itemtap)
    {
        _clientLogic._itemMgr.SetItemTap(itemtap);
    }

    /// <summary>장비 탭 반환.</summary>
    /// <returns>현재 선택된 탭.</returns>
    public ItemParts GetItemTap()
    {
        return _clientLogic._itemMgr.GetItemTap();
    }

    /// <summary>미션 리스트를 가져온다.</summary>
    public MissionInfo GetMissionInfo()
    {
        return _clientLogic._missionMgr.GetMissionInfo();
    }

    /// <summary>미션 리스트를 설정한다.</summary>
    public void SetMissionInfo(MissionInfo missionInfo)
    {
        _clientLogic._missionMgr.SetMissionInfo(missionInfo);
    }

    /// <summary>미션 데이터를 가져온다.</summary>
    /// <param name="type">미션 타입.</param>
    public MissionData GetMissionData(MissionType type)
    {
        return _clientLogic._missionMgr.GetMissionData(type);
    }

    /// <summary>미션 완료.</summary>
    /// <param name="type">미션 타입.</param>
    public void MissionComplete(MissionType type)
    {
        _clientLogic._missionMgr.MissionComplete(type);
    }

    /// <summary>미션 완료 여부.</summary>
    /// <param name="type">미션 타입.</param>
    public bool IsMissionComplete(MissionType type)
    {
        return _clientLogic._missionMgr.IsMissionComplete(type);
    }

    /// <summary>미션 진행 정도 반환.</summary>
    /// <param name="type">미션 타입.</param>
    public int GetProgressValue(MissionType type)
    {
        return _clientLogic._missionMgr.GetProgressValue(type);
    }

    /// <summary>미션 제목 반환.</summary>
    /// <param name="type">미션 타입.</param>
    public string GetMissionTitleName(MissionType type)
    {
        return _clientLogic._missionMgr.GetMissionTitleName(type);
    }

    /// <summary>액티브 스킬 사용 회수 증가.</summary>
    /// <param name="type">액티브 스킬 타입.</param>
    /// <param name="count">증가시킬 개수.</param>
    public void ActSkillUseCntUp(ActSkillType type, int count)
    {
        _clientLogic._missionMgr.ActSkillUseCntUp(type, count);
    }

    /// <summary>샌드백 파괴 회수 증가.</summary>
    public void DestroySandbagCntUp()
    {
        _clientLogic._missionMgr.DestroySandbagCntUp();
    }

    /// <summary>챌린지 클리어 회수 증가.</summary>
    public void ChallengeStageCntUp()
    {
        _clientLogic._missionMgr.ChallengeStageCntUp();
    }

    /// <summary>상점에서 샀던 아이템 정보 반환</summary>
    public ShopBuyInfo GetShopBuyInfo()
    {
        return _clientLogic._rewardMgr.GetShopBuyInfo();
    }

    /// <summary>상점에서 샀던 아이템 정보 설정</summary>
    /// <param name="shopBuyInfo">상품 구매정보.</param>
    public void SetShopBuyInfo(ShopBuyInfo shopBuyInfo)
    {
        _clientLogic._rewardMgr.SetShopBuyInfo(shopBuyInfo);
    }

    /// <summary>보상 타입과 필요한 개수로 보상 받기</summary>
    /// <param name="rewardType">보상의 타입.</param>
    /// <param name="count">보상의 개수.</param>
    /// <returns>보상 받기에 대한 결과값 리턴.</returns>
    public TakeRewardResult TakeReward(RewardType rewardType, int count)
    {
        return _clientLogic._rewardMgr.TakeReward(rewardType, count);
    }

    /// <summary>상점에서 상품을 구매한다.</summary>
    /// <param name="shopDbId">Db에서의 상품 Id.</param>
    public void ShopBuy(int shopDbId)
    {
        _clientLogic._rewardMgr.ShopBuy(shopDbId);
    }

    /// <summary>상점에서 아이템을 구매할 수 있는 상황인지 확인한다.</summary>
    /// <param name="shopDbId">Db에서의 상품 Id.</param>
    /// <returns>true 구매할 수 있다.</returns>
    public bool IsPossibleBuyShopItem(int shopDbId)
    {
        return _clientLogic._rewardMgr.IsPossibleBuyShopItem(shopDbId);
    }

    /// <summary>시간 보상까지 남은 시간 반환</summary>
    /// <returns>남은 시간 (초단위).</returns>
    public int GetTimeRewardRemainSec()
    {
        return _clientLogic._rewardMgr.GetTimeRewardRemainSec();
    }

    /// <summary>시간 보상 받기</summary>
    /// <returns>시간보상으로 받은 코인 개수.</returns>
    public int TakeTimeReward()
    {
        return _clientLogic._rewardMgr.TakeTimeReward();
    }

    /// <summary>시간 보상을 보여줄 시간이 되었는지 확인하기 위해 남은 시간 반환.</summary>
    /// <returns>남은 시간 (초단위).</returns>
    public int GetTimeRewarViewTimeRemainSec()
    {
        return _clientLogic._rewardMgr.GetTimeRewarViewTimeRemainSec();
    }

    /// <summary>시간 보상 보여줄 시간 리셋하기</summary>
    public void ResetViewTime()
    {
        _clientLogic._rewardMgr.ResetViewTime();
    }

    /// <summary>로그인 보상 코인 개수 반환.</summary>
    /// <returns>로그인 보상으로 받을 코인 개수.</returns>
    public int GetLogInRewardCoin()
    {
        return _clientLogic._rewardMgr.GetLogInRewardCoin();
    }

    /// <summary>유저 튜토리얼 정보 반환</summary>
    public TutorialData GetTutorialData()
    {
        return _clientLogic._tutorialMgr.GetTutorialData();
    }

    /// <summary>유저 튜토리얼 정보 설정</summary>
    /// <param name="tutorialData">튜토리얼 정보.</param>
    public void SetTutorialData(TutorialData tutorialData)
    {
        _clientLogic._tutorialMgr.SetTutorialData(tutorialData);
    }

    /// <summary>튜토리얼을 체크한다.</summary>
    /// <param name="conditionTypeList">튜토리얼 조건 리스트.</param>
    public void CheckTutorial(List<TutorialConditionType> conditionTypeList)
    {
        _clientLogic._tutorialMgr.CheckTutorial(conditionTypeList);
    }

    /// <summary>NPC 튜토리얼을 체크한다.</summary>
    /// <param name="conditionType">튜토리얼 조건 종류.</param>
    public void CheckTutorial(TutorialConditionType conditionType)
    {
        // Single-condition overload of CheckTutorial; behaviour for the list form is decided by
        // the tutorial manager.
        _clientLogic._tutorialMgr.CheckTutorial(conditionType);
    }

    /// <summary>해당 튜토리얼을 완료했는지 체크한다.</summary>
    /// <param name="id">튜토리얼 Id.</param>
    public bool IsCompletedTutorial(int id)
    {
        return _clientLogic._tutorialMgr.IsCompletedTutorial(id);
    }

    /// <summary>조건 타입에 맞는 튜토리얼 Id 반환.</summary>
    /// <param name="conditionType">튜토리얼 조건 타입.</param>
    public int GetIdByConditionType(TutorialConditionType conditionType)
    {
        return _clientLogic._tutorialMgr.GetIdByConditionType(conditionType);
    }

    /// <summary>액티브 스킬을 사용할 수 있는 상황인지 확인한다.</summary>
    /// <param name="actSkillType">액티브 스킬 타입.</param>
    /// <returns>true 사용 가능.</returns>
    public bool IsUsePossibleActSkill(ActSkillType actSkillType)
    {
        // Whether an active skill is usable is decided by the tutorial manager, not the battle
        // manager.
        return _clientLogic._tutorialMgr.IsUsePossibleActSkill(actSkillType);
    }

    /// <summary>메뉴가 활성화 되었는지 확인한다.</summary>
    /// <param name="activeType">활성화 타입.</param>
    /// <returns>true 활성화 상태 유지.</returns>
    public bool IsActiveMenu(TutorialActiveType activeType)
    {
        return _clientLogic._tutorialMgr.IsActiveMenu(activeType);
    }

    /// <summary>튜토리얼 UI가 떠있는지 체크.</summary>
    /// <returns>true UI가 띄워져 있음.</returns>
    public bool IsUiPopUpActive()
    {
        return _clientLogic._tutorialMgr.IsUiPopUpActive();
    }

    /// <summary>튜토리얼 UI가 떠있는지 설정.</summary>
    /// <param name="isActive">활성화 시키기 위한 정보.</param>
    public void UiPopUpActive(bool isActive)
    {
        // Guarded so the popup flag can be cleared before Init or during setup without throwing;
        // the call is ignored in that case.
        if (_clientLogic != null)
        {
            _clientLogic._tutorialMgr.UiPopUpActive(isActive);
        }
    }
    #endregion
}
