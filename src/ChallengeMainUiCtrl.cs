/*
 * Hub screen for switching between Challenge and PvP modes. Activate opens the mode named in
 * ChallengeMainUiData. Each switch creates that mode's select panel once, hides the other panel,
 * and updates the shared background, tab heights and cars through ModeUiUpdate. Entering PvP needs
 * a team name and asks for one in a popup when it is empty. The screen also subscribes to tutorial
 * action events, which can open a store page or the shop, and unsubscribes in OnDestroy.
 */
using Parse;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeMainUiCtrl : UiCtrl
{
    public UISprite _backSp;
    public UISprite _pvpBackSp;
    public UISprite _challengeBackSp;
    public MoveCarCtrl[] _moveCarCtrl;
    private PvPSelectUiCtrl _pvpSelectUi;
    private ChallengeSelectUiCtrl _challengeSelectUi;

    /// <summary>
    /// Starts at the enum's default value; both OnClick handlers return early when the requested
    /// mode is already set.
    /// </summary>
    private ChallengeMode _challengeMode;
    private ChallengeMainUiData _uiData;

    public override void Activate(IUiData uiData = null)
    {
        _uiData = uiData as ChallengeMainUiData;
        SoundMgr.Instance.PlayBgm("PvPSelectBgm");

        if (_uiData._mode == ChallengeMode.Challenge)
        {
            OnClickChallengeMode();
        }
        else
        {
            OnClickPvPMode();
        }


        InitTutorial();
    }

    private void InitTutorial()
    {
        LvEventMgr.HandleTutorialActionEvent += new EventHandler(HandleTutorialActionEvent);

        List<TutorialConditionType> tutorialTypeList = new List<TutorialConditionType>();
        tutorialTypeList.Add(TutorialConditionType.ChallengeSelectEnter);
        tutorialTypeList.Add(TutorialConditionType.ChallengeStageClear);
        tutorialTypeList.Add(TutorialConditionType.ChallengeTitle);
        tutorialTypeList.Add(TutorialConditionType.ChallengeLose);
        tutorialTypeList.Add(TutorialConditionType.PvPLose);

        // 튜토리얼 체크
        ClCtrl.Instance.CheckTutorial(tutorialTypeList);
    }

    private void OnDestroy()
    {
        LvEventMgr.HandleTutorialActionEvent -= new EventHandler(HandleTutorialActionEvent);
    }

    public void HandleTutorialActionEvent(EventArgs eventArgs)
    {
        // Casts the event args to TutorialActionEventArgs and looks up the tutorial's action type
        // in TutorialDbMgr.
        int id = (eventArgs as LvEventMgr.TutorialActionEventArgs)._tutorialId;
        TutorialDbData dbData = DbSingleton<TutorialDbMgr>.Instance.GetDbData(id);
        TutorialActionType actionType = dbData.ActionType;
        // PlatformWebMove opens a store URL, and ShopUiMove creates the shop under this UI's
        // parent on the Item tab; other action types do nothing here.
        if (actionType.Equals(TutorialActionType.PlatformWebMove))
        {
            Application.OpenURL("market://details?id=APP_PACKAGE_ID");
        }
        else if (actionType.Equals(TutorialActionType.ShopUiMove))
        {
            GameObject go = PrefabFunc.InstantiatePrefab(UiId.ShopUi, transform.parent.gameObject);
            go.GetComponent<ShopUiCtrl>().Activate(new ShopUiData(ShopTap.Item));
        }
    }

    private void ModeUiUpdate()
    {
        bool isPvP = (_challengeMode == ChallengeMode.PvP) ? true : false;
        _backSp.spriteName = _challengeMode == ChallengeMode.Challenge ? "ChallengeStageBg00" : "ChallengeStageBg01";
        // The selected mode's tab gets height 134 and the other tab gets 110.
        _pvpBackSp.height = isPvP ? 134 : 110;
        _challengeBackSp.height = !isPvP ? 134 : 110;
        for (int i = 0; i < _moveCarCtrl.Length; i++)
        {
            _moveCarCtrl[i].Init(isPvP);
        }
    }

    public void OnClickBackBtn()
    {
        LvEventMgr.SendMoveUiEvent(new LvEventMgr.MoveUiEventArgs(UiId.BattleMainUi, null));
    }

    public void OnClickChallengeMode()
    {
        if (_challengeMode == ChallengeMode.Challenge)
        {
            return;
        }
        _challengeMode = ChallengeMode.Challenge;

        // 챌린지 Ui 는 초기 설정 필요
        if (_challengeSelectUi == null)
        {
            _challengeSelectUi = PrefabFunc.InstantiatePrefab(UiId.ChallengeSelectUi, gameObject).GetComponent<ChallengeSelectUiCtrl>();
            // Created once and given the result carried in _uiData; later switches only show it
            // again and call Refresh.
            _challengeSelectUi.InitValue(_uiData._result);
            
        }

        if(_pvpSelectUi != null)
        {
            NGUITools.SetActive(_pvpSelectUi.gameObject, false);
        }

        ModeUiUpdate();

        NGUITools.SetActive(_challengeSelectUi.gameObject, true);
        _challengeSelectUi.Refresh();
    }

    public void OnClickPvPMode()
    {
        if (_challengeMode == ChallengeMode.PvP)
        {
            return;
        }

        // 팀명이 없을 때 팀명을 정해준다.
        PvPInfo info = ClCtrl.Instance.GetPvPInfo();
        // Without a team name, the mode changes only if the popup returns Confirm; otherwise the
        // current mode and panels stay as they are.
        if (string.IsNullOrEmpty(info._teamName))
        {
            // 팀명 정해주는 창을 띄운다.
            PopUpMgr.Instance.SendToPopUp(PopUpId.TeamNamePopUp, new TeamNamePopUpData(new PopUpResultCallBack((popUpResult) =>
            {
                if(popUpResult == PopUpResult.Confirm)
                {
                    PvPModeChange();
                }
            })));
        }
        else
        {
            PvPModeChange();
        }
    }

    private void PvPModeChange()
    {
        _challengeMode = ChallengeMode.PvP;

        // PvP Ui 는 초기 설정 필요
        if (_pvpSelectUi == null)
        {
            // Created once and initialised with Init; later switches only show it again and call
            // Refresh.
            _pvpSelectUi = PrefabFunc.InstantiatePrefab(UiId.PvPSelectUi, gameObject).GetComponent<PvPSelectUiCtrl>();
            _pvpSelectUi.Init();
        }

        if (_challengeSelectUi != null)
        {
            NGUITools.SetActive(_challengeSelectUi.gameObject, false);
        }

        ModeUiUpdate();

        NGUITools.SetActive(_pvpSelectUi.gameObject, true);
        _pvpSelectUi.Refresh();
    }
}
