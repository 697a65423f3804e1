using UnityEngine;

/// <summary>
/// 클라이언트 상 로직 수행하는 클래스
/// </summary>
public class ClientLogic
{
    #region 멤버변수
    /// <summary>캐릭터 매니져</summary>
    public CharMgr _charMgr;
    /// <summary>
    /// Filled only by Init; null until then, and every ClCtrl forwarder that reads it unguarded
    /// would throw.
    /// </summary>
    public PlayerMgr _playerMgr;
    public BattleMgr _battleMgr;
    public ChallengeMgr _challengeMgr;
    public ItemMgr _itemMgr;
    public PvPMgr _pvpMgr;
    public MissionMgr _missionMgr;
    public RewardMgr _rewardMgr;
    /// <summary>
    /// Created last in Init; code that runs during Init must not reach managers not yet assigned.
    /// </summary>
    public TutorialMgr _tutorialMgr;
    #endregion

    #region 메소드
    /// <summary>초기 설정을 수행한다.</summary>
    public void Init()
    {
        // ClCtrl 에 클라이언트 로직 등록
        ClCtrl.Instance.SetClientLogic(this);

        // 캐릭터 매니져 생성
        _charMgr = new CharMgr();

        // 플레이어 매니저 생성
        _playerMgr = new PlayerMgr();

        // 배틀 매니저 생성
        _battleMgr = new BattleMgr();

        // 챌린지 매니저 생성
        _challengeMgr = new ChallengeMgr();

        // 아이템 매니저 생성
        _itemMgr = new ItemMgr();

        // PvP 매니저 생성
        _pvpMgr = new PvPMgr();

        // 미션 매니저 생성
        _missionMgr = new MissionMgr();

        // 보상 매니저 생성
        _rewardMgr = new RewardMgr();

        // 튜토리얼 매니저 생성
        _tutorialMgr = new TutorialMgr();
    }
    #endregion
}
