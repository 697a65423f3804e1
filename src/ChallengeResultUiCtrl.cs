/*
 * Shows a battle's outcome from ChallengeResultUiData. It plays the win or lose sound, fills the
 * area, round, reward and tip labels, and spawns the user's characters in a win or lose pose.
 * Confirming may first show a new-challenge popup, then saves PvP info through NetworkMgr, shows
 * the top UI again and returns to the main UI with the same mode and result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 챌린지 결과 UI 서포트
/// </summary>
[Serializable]
public class ChallengeResultUiSupport
{
    public GameObject _partyRoot;       // 파티 캐릭터 루트
    public GameObject _winUi;           // 승리 UI
    public GameObject _loseUi;          // 패배 UI
    public UILabel _areaNameLb;         // 지역명 Lb
    public UILabel _roundNameLb;        // 라운드명 Lb
    public UILabel _rewardCostLb;         // 보상(골드) 가격
    public UILabel _tipMsgLb;           // Tip 메시지 Lb
    public UISprite _rewardIconSp;      // 보상 Icon Sp
    public UISprite _backSp;            // Back 스프라이트
}

/// <summary>
/// 챌린지 결과 UI Controller
/// </summary>
public class ChallengeResultUiCtrl : UiCtrl
{
    public ChallengeResultUiSupport _mainUi;            // 메인 UI
    /// <summary>
    /// Indexed by party size minus one, as in the battle screen; used here for positions only, with
    /// no scale.
    /// </summary>
    public ChallengeCharPosInfo[] _charPosInfo;         // 캐릭터 좌표 정보

    private ChallengeResultUiData _uiData;          // UI 정보

    public override void Activate(IUiData uiData = null)
    {
        _uiData = uiData as ChallengeResultUiData;
        string sndName = _uiData._result == Result.Win ? "PvPWin" : "PvPLose";
        SoundMgr.Instance.PlaySound(sndName);
        UpdateUi();
        CharLoad();
    }

    /// <summary>
    /// 확인 버튼
    /// </summary>
    public void OnClickConfirm()
    {
        CheckNewChallengePopUp();
        Singleton<NetworkMgr>.Instance.SavePvPInfo();
        LvEventMgr.SendTopUiActiveEvent(new LvEventMgr.TopUiActiveEventArgs(true));
        LvEventMgr.SendMoveUiEvent(new LvEventMgr.MoveUiEventArgs(UiId.ChallengeMainUi, new ChallengeMainUiData(_uiData._mode, _uiData._result)));
    }

    /// <summary>
    /// 새로운 챌린지 팝업 체크
    /// </summary>
    private void CheckNewChallengePopUp()
    {
        if (_uiData._mode == ChallengeMode.Challenge && _uiData._result == Result.Win)
        {
            int currentStageId = ClCtrl.Instance.GetChallengeStageId();
            StageDbData current = DbSingleton<StageDbMgr>.Instance.GetDbData(currentStageId);
            // Only a won Challenge whose current stage is round 1 shows the popup; every other
            // case goes straight on.
            if (current.round == 1)
            {
                PopUpMgr.Instance.SendToPopUp(PopUpId.PvPMsgPopUp, new PvPMsgPopUpData(PvPMsgType.NewChallenge));
            }
        }
    }

    /// <summary>
    /// UI 갱신
    /// </summary>
    private void UpdateUi()
    {
        _mainUi._areaNameLb.text = _uiData._areaName;
        _mainUi._roundNameLb.text = _uiData._roundName;
        _mainUi._rewardIconSp.spriteName = ViewFunc.GetRewardSpName(_uiData._reward.Type);
        // Groups thousands, so 25000 shows as 25,000.
        _mainUi._rewardCostLb.text = string.Format("{0:##,##0}", _uiData._reward.value);
        // The tip shows only when the carried heart value is below 0, and is cleared otherwise.
        _mainUi._tipMsgLb.text = _uiData._heartValue >= 0 ? string.Empty : CapDbMgr.GetCap("challenge_result_lose_tip");
        _mainUi._backSp.spriteName = _uiData._mode == ChallengeMode.Challenge ? "ChallengeStageBg00" : "ChallengeStageBg01";

        NGUITools.SetActive(_mainUi._winUi, _uiData._result == Result.Win ? true : false);
        NGUITools.SetActive(_mainUi._loseUi, _uiData._result == Result.Win ? false : true);
    }

    // 캐릭터 로드
    private void CharLoad()
    {
        List<Character> charList = ClCtrl.Instance.GetCharList();
        for (int i = 0; i < charList.Count; i++)
        {
            CharDbData dbData = DbSingleton<CharDbMgr>.Instance.GetDbData(charList[i].id);

            // 캐릭터 생성
            GameObject charGo = PrefabFunc.InstantiatePrefab(dbData.path, _mainUi._partyRoot);
            // Characters are placed in ClCtrl list order, not in the battle's point order, using
            // the layout for the party's size.
            charGo.transform.localPosition = _charPosInfo[charList.Count - 1]._charPos[i];

            CharUiAnim animType = _uiData._result == Result.Win ? CharUiAnim.Win : CharUiAnim.Lose;
            CharUiCtrl charCtrl = charGo.AddComponent<CharUiCtrl>();
            charCtrl.Init();
            // Sorting order counts down by list position: 10, 9, 8 and so on.
            charCtrl.SetSortingOrder((10 - i));
            charCtrl.SetAnim(animType);
            charCtrl.SkinChange(charList[i].equipSkin);
        }
    }
}
