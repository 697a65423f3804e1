/*
 * Checks the challenge mode, reached from the battle screen's PvP button. It covers the stage
 * select screen's labels and round navigation, the ticket spent on start, the automatic battle
 * that ends in a result screen, stage progress on a win or a loss, leaving mid-battle, ticket
 * purchase and refill, and the history popup. Battles run without input, so tests poll once a
 * second for ChallengeResultUiCtrl, up to 100 times.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ChallengeTests : GameTest
{
    ChallengeSelectUiCtrl Select
    {
        get { return Find<ChallengeSelectUiCtrl>(); }
    }

    /// <summary>
    /// The half-second wait lets the select screen open before it is read.
    /// </summary>
    void OpenChallenge()
    {
        StartGame();
        Run("click BattleMainUiCtrl.OnClickPvP", "wait 0.5");
    }

    [Fact]
    public void TheSelectScreenShowsTheStageAndMovesAlongTheStages()
    {
        OpenChallenge();
        Assert.Equal("Area 1", Select._infoUi._areaNameLb.text);
        Assert.Equal("Round 1", Select._infoUi._roundNameLb.text);
        Assert.Equal("Tickets 5/5", Select._infoUi._ticketCntLb.text);
        // At round 1, the second party root holds a single character.
        Assert.Single(Select._partyInfo._partyRoot[1]._rootGo.GetComponentsInChildren<PvPCharUiCtrl>());
        // Round 1 is the current stage, so its start button has the enabled colour.
        Assert.Equal(SettingMgr.Instance._colorData._widgetEnableColor, Select._infoUi._startBtnWidget._changeWidget[0].color);

        Run("click ChallengeSelectUiCtrl.OnClickRightBtn", "wait 0.5");
        Assert.Equal("Round 2", Select._infoUi._roundNameLb.text);
        // Round 2 is not reached yet, so its start button turns the disabled colour.
        Assert.Equal(SettingMgr.Instance._colorData._widgetDisableColor, Select._infoUi._startBtnWidget._changeWidget[0].color);
        // Two more moves right reach the final round; three moves left then return to Round 1, so
        // the area has four rounds.
        Run("click ChallengeSelectUiCtrl.OnClickRightBtn", "wait 0.5", "click ChallengeSelectUiCtrl.OnClickRightBtn", "wait 0.5");
        Assert.Equal("Final round", Select._infoUi._roundNameLb.text);
        Run("click ChallengeSelectUiCtrl.OnClickLeftBtn", "wait 0.5", "click ChallengeSelectUiCtrl.OnClickLeftBtn", "wait 0.5",
            "click ChallengeSelectUiCtrl.OnClickLeftBtn", "wait 0.5");
        Assert.Equal("Round 1", Select._infoUi._roundNameLb.text);
    }

    [Fact]
    public void StartingSpendsATicketAndAWeakPartyLosesTheBattle()
    {
        StartGame();
        // Jumping to stage 6 gives the single starting character an opponent of two characters it
        // cannot beat.
        ClCtrl.Instance.GetChallengeBaseInfo().stageId = 6;
        Run("click BattleMainUiCtrl.OnClickPvP", "wait 0.5");
        TopUiCtrl top = Find<TopUiCtrl>();
        Run("click ChallengeSelectUiCtrl.OnClickStartBtn");
        // Starting spends one of the five tickets, leaving 4.
        Assert.Equal(4, ClCtrl.Instance.GetChallengeTicketCnt());
        // The top bar is hidden while the battle screen is up and comes back after the result is
        // confirmed.
        Assert.False(top.gameObject.activeSelf);
        ChallengeBattleUiCtrl battle = Find<ChallengeBattleUiCtrl>();
        Assert.Single(battle._userUi._charRootGo.GetComponentsInChildren<ChallengeCharCtrl>());
        Assert.Equal(2, battle._enemyUi._charRootGo.GetComponentsInChildren<ChallengeCharCtrl>().Length);

        long coin = ClCtrl.Instance.GetCoin();
        Run("click ChallengeBattleUiCtrl.OnClickStart");
        for (int i = 0; i < 100 && UnityEngine.Object.FindObjectOfType<ChallengeResultUiCtrl>() == null; i++)
        {
            Run("wait 1");
        }
        Assert.True(Find<ChallengeResultUiCtrl>()._mainUi._loseUi.activeSelf);
        // A loss still pays 600 coin, keeps stage 6, and counts one loss.
        Assert.Equal(coin + 600, ClCtrl.Instance.GetCoin());
        Assert.Equal(6, ClCtrl.Instance.GetChallengeStageId());
        Assert.Equal(1, ClCtrl.Instance.GetChallengeBaseInfo().loseCnt);

        Run("click ChallengeResultUiCtrl.OnClickConfirm");
        Assert.True(top.gameObject.activeSelf);
        Assert.NotNull(Find<ChallengeMainUiCtrl>());
    }

    [Fact]
    public void AStrongPartyWinsAndMovesToTheNextStage()
    {
        StartGame();
        Character character = ClCtrl.Instance.GetCharacter(1000);
        // With power and HP at level 9, the party wins the first stage.
        character.powerLv = character.hpLv = 9;
        ClCtrl.Instance.BuyChar(2000, true);
        Run("click BattleMainUiCtrl.OnClickPvP", "wait 0.5", "click ChallengeSelectUiCtrl.OnClickStartBtn");
        Assert.Equal("Mask", Find<ChallengeBattleUiCtrl>()._userUi._charNameLb.text); // the weaker fights first
        Run("click ChallengeBattleUiCtrl.OnClickStart");
        for (int i = 0; i < 100 && UnityEngine.Object.FindObjectOfType<ChallengeResultUiCtrl>() == null; i++)
        {
            Run("wait 1");
        }
        Assert.True(Find<ChallengeResultUiCtrl>()._mainUi._winUi.activeSelf);
        Assert.Equal(2, ClCtrl.Instance.GetChallengeStageId());
        // Winning moves the stage from 1 to 2, and the result shows a reward of 500.
        Assert.Equal("500", Find<ChallengeResultUiCtrl>()._mainUi._rewardCostLb.text);
        Run("click ChallengeResultUiCtrl.OnClickConfirm", "wait 0.5");
        Assert.Equal("Round 2", Select._infoUi._roundNameLb.text);
    }

    [Fact]
    public void LeavingTheBattleGivesNoResult()
    {
        OpenChallenge();
        // Exit right after start returns to the challenge main screen without a result.
        Run("click ChallengeSelectUiCtrl.OnClickStartBtn", "click ChallengeBattleUiCtrl.OnClickExit");
        Assert.True(Find<TopUiCtrl>().gameObject.activeSelf);
        Assert.NotNull(Find<ChallengeMainUiCtrl>());
        Assert.Equal(1, ClCtrl.Instance.GetChallengeStageId());
        // Stage and loss count are untouched, so leaving neither wins nor loses.
        Assert.Equal(0, ClCtrl.Instance.GetChallengeBaseInfo().loseCnt);
    }

    [Fact]
    public void WithoutTicketsTheyAreBoughtForCashAndComeBackWithTime()
    {
        OpenChallenge();
        // Starting with 5 tickets and 50 cash, this leaves 0 tickets and 20 cash, which is short
        // of the 30 that five tickets cost here.
        ClCtrl.Instance.ChallengeTicketChange(-5);
        ClCtrl.Instance.CashChange(-30);
        // With no tickets, start opens the buy popup instead of a battle.
        Run("click ChallengeSelectUiCtrl.OnClickStartBtn", "click CommonBuyPopUpCtrl.OnClickBuy");
        Assert.Equal("Not enough cash", LastToast());
        Assert.Equal(0, ClCtrl.Instance.GetChallengeTicketCnt());

        ClCtrl.Instance.CashChange(10);
        // 20 + 10 = 30 cash buys all five tickets and leaves 0; the popup stayed open after the
        // refusal, so its buy is tapped again.
        Run("wait 1", "click CommonBuyPopUpCtrl.OnClickBuy");
        Assert.Equal(5, ClCtrl.Instance.GetChallengeTicketCnt());
        Assert.Equal(0, ClCtrl.Instance.GetCash());

        ClCtrl.Instance.ChallengeTicketChange(-2);
        // Backdating the refresh time by 1300 s and recalculating refills the 3 spent tickets,
        // capped at 5.
        SaveMgr.SaveChallengeTicketRefreshTime(DateTime.Now.AddSeconds(-1300));
        ClCtrl.Instance.ChallengeTicketCalc();
        Assert.Equal(5, ClCtrl.Instance.GetChallengeTicketCnt());
    }

    [Fact]
    public void TheHistoryListsTheAreasCleared()
    {
        OpenChallenge();
        // The record is added directly, so the popup lists exactly one entry.
        ClCtrl.Instance.AddChallengeHistory(new ChallengeHistoryItem { _dateTime = DateTime.Now, _titleDesc = "Area 1", _totalPoint = 120 });
        Run("click ChallengeSelectUiCtrl.OnClickHistory");
        ChallengeHistoryPopUpCtrl history = Find<ChallengeHistoryPopUpCtrl>();
        Assert.Equal("1 titles", history._historyCount.text);
        ChallengeHistoryPopUpItemCtrl item = Find<ChallengeHistoryPopUpItemCtrl>();
        Assert.Equal("Area 1", item._nameLb.text);
        Assert.Equal("120", item._pointLb.text);
    }
}
