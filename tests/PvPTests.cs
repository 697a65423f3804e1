/*
 * Checks PvP against an in-memory Parse store. Bots and the server revision are seeded by the
 * admin scene's GUI buttons. OpenPvP creates a team and lands on the PvP select screen, and Fight
 * starts a battle and waits for a won result. Tests then read both ClCtrl.Instance state and
 * ParseStore rows to show that battles, names and rankings reach the server data. Most tests need
 * CreateBots first, so that there are opponents and rows to rank.
 */
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

public class PvPTests : GameTest
{
    /// <summary>
    /// Runs the admin GUI buttons that create the bots and write a new revision, then waits briefly
    /// for those writes to finish.
    /// </summary>
    void CreateBots()
    {
        Player.Start("NetworkScene");
        Run("gui PvP Bot Create", "gui New Rev Setting", "wait 0.2");
    }

    /// <summary>
    /// Walks the whole first-entry flow: open PvP, type and confirm the team name, then close the
    /// season message. The select screen is left open.
    /// </summary>
    void OpenPvP(string teamName)
    {
        StartGame();
        Run("click BattleMainUiCtrl.OnClickPvP", "wait 0.5", "click ChallengeMainUiCtrl.OnClickPvPMode",
            "type TeamNamePopUpCtrl._uiInput " + teamName, "click TeamNamePopUpCtrl.OnClickConfirm", "click TeamNameConfirmPopUpCtrl.OnClickConfirm", "wait 0.2", "click PvPMsgPopUpCtrl.OnClickExitBase");
    }

    [Fact]
    public void TheAdminToolPutsABotPerStageAndTheRevisionOnTheServer()
    {
        CreateBots();
        // The bot rows are named "AI Bot 1" to "AI Bot 6", in the order they were created.
        Assert.Equal(Enumerable.Range(1, 6).Select(i => "AI Bot " + i), ParseStore.Objects("PvPPlayerInfo").Select(row => (string)row["TeamName"]));
        Assert.Equal(1, (int)ParseStore.Objects("NetworkInfo").Single()["Rev"]);
        Assert.False((bool)ParseStore.Objects("NetworkInfo").Single()["IsForce"]);
    }

    [Fact]
    public void ATeamNameMustFitItsLimitsAndBeFree()
    {
        // A UserInfo row named "Champs" is saved before the game starts, so the name check below
        // finds that name already taken.
        UserInfo other = ParseObject.Create<UserInfo>();
        other["TeamName"] = "Champs";
        other.SaveAsync();
        CreateBots();
        StartGame();
        Run("click BattleMainUiCtrl.OnClickPvP", "wait 0.5", "click ChallengeMainUiCtrl.OnClickPvPMode");
        Assert.Equal("A name of 2 to 12 letters", Find<TeamNamePopUpCtrl>()._descLb.text);

        // A single letter falls below the 2-letter minimum shown in the popup text.
        Run("type TeamNamePopUpCtrl._uiInput A", "click TeamNamePopUpCtrl.OnClickConfirm");
        Assert.Equal("The name must have 2 to 12 letters", LastToast());
        Run("wait 1", "type TeamNamePopUpCtrl._uiInput Champs", "click TeamNamePopUpCtrl.OnClickConfirm");
        Assert.Equal("That team name is taken", LastToast());
        // When the name is taken, the confirm popup never opens.
        Assert.Null(Object.FindObjectOfType<TeamNameConfirmPopUpCtrl>());

        Run("type TeamNamePopUpCtrl._uiInput Punchers", "click TeamNamePopUpCtrl.OnClickConfirm");
        Assert.Equal("Team Punchers", Find<TeamNameConfirmPopUpCtrl>()._teamNameLb.text);
        Run("click TeamNameConfirmPopUpCtrl.OnClickConfirm");
        Assert.Equal("Punchers", ClCtrl.Instance.GetPvPInfo()._teamName);
        Assert.Contains(ParseStore.Objects("UserInfo"), row => (string)row["TeamName"] == "Punchers");
        Assert.Contains(ParseStore.Objects("PvPPlayerInfo"), row => (string)row["TeamName"] == "Punchers");
        Assert.Equal("Season 1 has begun.", Find<PvPMsgPopUpCtrl>()._descLb.text);
        Assert.NotNull(Find<PvPSelectUiCtrl>());
    }

    [Fact]
    public void AnOpponentComesFromTheServerAndIsChangedForCash()
    {
        CreateBots();
        OpenPvP("Punchers");
        PvPSelectUiCtrl select = Find<PvPSelectUiCtrl>();
        // A new team shows exactly one character on its own side.
        Assert.Single(select._userUi._charRoot.GetComponentsInChildren<PvPCharUiCtrl>());
        string enemy = select._enemyUi._teamNameLb.text;
        Assert.StartsWith("Team AI Bot", enemy);

        Run("click PvPSelectUiCtrl.OnClickChange", "wait 0.5");
        // Cash drops from 50 to 45, so the first change costs 5. The label then shows 10 as the
        // cost of the next change.
        Assert.Equal(45, ClCtrl.Instance.GetCash());
        Assert.StartsWith("Team AI Bot", select._enemyUi._teamNameLb.text);
        Assert.NotEqual(enemy, select._enemyUi._teamNameLb.text);
        Assert.Equal("10", select._baseUi._changeCostLb.text);
        Assert.Equal("A new rival", LastToast());

        SaveMgr.ResetNowPvPEnemy(); // as a new round does
        // The extra wait separates this click from the previous change. The change after a reset
        // costs 10, taking cash from 45 to 35.
        Run("wait 1", "click PvPSelectUiCtrl.OnClickChange", "wait 0.5");
        Assert.Equal(35, ClCtrl.Instance.GetCash());
        Assert.StartsWith("Team AI Bot", select._enemyUi._teamNameLb.text);
    }

    void Fight()
    {
        Run("click PvPSelectUiCtrl.OnClickStart", "click ChallengeBattleUiCtrl.OnClickStart");
        // Polls once per simulated second, for at most 100 seconds, until the result screen
        // appears. The win check then fails if it never did.
        for (int i = 0; i < 100 && Object.FindObjectOfType<ChallengeResultUiCtrl>() == null; i++)
        {
            Run("wait 1");
        }
        Assert.True(Find<ChallengeResultUiCtrl>()._mainUi._winUi.activeSelf);
    }

    [Fact]
    public void APvPBattlePaysTheRoundRewardAndIsSavedOnTheServer()
    {
        CreateBots();
        OpenPvP("Punchers");
        Character character = ClCtrl.Instance.GetCharacter(1000);
        // Levels both stats to 9 so that the starting character wins the battle.
        character.powerLv = character.hpLv = 9;
        Fight();
        // One battle uses one ticket, 5 down to 4, and pays round 1's reward of 10 cash, 50 up to
        // 60.
        Assert.Equal(4, ClCtrl.Instance.GetPvPTicketInfo()._ticketCnt);
        Assert.Equal(60, ClCtrl.Instance.GetCash());
        Assert.Equal(2, ClCtrl.Instance.GetPvPInfo()._round);

        Run("click ChallengeResultUiCtrl.OnClickConfirm", "wait 0.5");
        // The win count reaches the server only after the result is confirmed.
        Assert.Equal(1, (int)ParseStore.Objects("PvPPlayerInfo").Single(row => (string)row["TeamName"] == "Punchers")["WinCnt"]);
    }

    [Fact]
    public void TheSeasonTitleComesOnlyWhenTheFinalIsWonAgainstANewRival()
    {
        CreateBots();
        OpenPvP("Punchers");
        Character character = ClCtrl.Instance.GetCharacter(1000);
        character.powerLv = character.hpLv = 9;
        // Setting round 2 directly means the first fight is round 2 and the next one is the final.
        ClCtrl.Instance.GetPvPInfo()._round = 2;
        string rival = Find<PvPSelectUiCtrl>()._enemyUi._teamNameLb.text;
        Fight();
        // Winning round 2 records no season title.
        Assert.Empty(ClCtrl.Instance.GetChallengeHistory()._list);
        Run("click ChallengeResultUiCtrl.OnClickConfirm", "wait 0.5");
        // Confirming the result picks a new opponent for the final.
        Assert.NotEqual(rival, Find<PvPSelectUiCtrl>()._enemyUi._teamNameLb.text);

        Fight();
        Assert.Equal("PvP season 1", ClCtrl.Instance.GetChallengeHistory()._list.Single()._titleDesc);
        // Winning the final (round 3) records the title and moves the round counter to 4.
        Assert.Equal(4, ClCtrl.Instance.GetPvPInfo()._round);
    }

    [Fact]
    public void WithoutTicketsPvPTicketsAreBoughtForCash()
    {
        CreateBots();
        OpenPvP("Punchers");
        // Removes all 5 starting tickets, so pressing start asks to buy tickets instead.
        ClCtrl.Instance.PvPTicketChange(-5);
        Run("click PvPSelectUiCtrl.OnClickStart", "click CommonBuyPopUpCtrl.OnClickBuy");
        Assert.Equal(5, ClCtrl.Instance.GetPvPTicketInfo()._ticketCnt);
        // The ticket buy restores 5 tickets for 30 cash, taking 50 down to 20.
        Assert.Equal(20, ClCtrl.Instance.GetCash());
        Assert.NotNull(Find<PvPSelectUiCtrl>());
    }

    [Fact]
    public void TheRankingShowsMyRankAndTheTopOfEachTab()
    {
        CreateBots();
        OpenPvP("Punchers");
        Run("click PvPSelectUiCtrl.OnClickRankingView", "wait 0.2");
        PvPRankingPopUpCtrl ranking = Find<PvPRankingPopUpCtrl>();
        Assert.Equal("Power", ranking._rankingDescMsgLb.text);
        PvPRankingPopUpItem[] rows = ranking._itemRoot.GetComponentsInChildren<PvPRankingPopUpItem>();
        // The 6 bots plus the player's own team give 7 rows, with AI Bot 6 ranked first.
        Assert.Equal(7, rows.Length);
        Assert.Equal("AI Bot 6", rows[0]._teamNameLb.text);
        long myPoint = ClCtrl.Instance.GetPvPInfo()._pvpPoint;
        int above = ParseStore.Objects("PvPPlayerInfo").Count(row => (long)row["PvPPoint"] > myPoint);
        // The expected rank is one more than the number of server rows whose point is strictly
        // higher than the player's.
        Assert.Equal((above + 1).ToString(), ranking._myRankLb.text);

        // Tabs 1 to 4 each show the selected sprite and rank the player first. The last tab's
        // description reads "Rivals changed".
        for (int tab = 1; tab < 5; tab++)
        {
            Run("click PvPRankingPopUpCtrl.OnClickTap _tabBackSp[" + tab + "]", "wait 0.2");
            Assert.Equal("popup_Btn_2nd01", ranking._tabBackSp[tab].spriteName);
            Assert.Equal("1", ranking._myRankLb.text);
        }
        Assert.Equal("Rivals changed", ranking._rankingDescMsgLb.text);
    }

    [Fact]
    public void TheRewardListShowsEachRoundWithItsState()
    {
        CreateBots();
        OpenPvP("Punchers");
        // With the round set to 2, only the second reward row is marked as the current challenge.
        ClCtrl.Instance.GetPvPInfo()._round = 2;
        Run("click PvPSelectUiCtrl.OnClickRewardView");
        PvPRewardPopUpCtrl reward = Find<PvPRewardPopUpCtrl>();
        Assert.StartsWith("Season ends in ", reward._remainTimeLb.text);
        PvPRewardPopUpItemCtrl[] rows = reward._itemRoot.GetComponentsInChildren<PvPRewardPopUpItemCtrl>();
        Assert.Equal(new[] { "Round 1", "Round 2", "Final round" }, rows.Select(row => row._roundLb.text));
        Assert.Equal(new[] { "10", "20", "30" }, rows.Select(row => row._rewardLb.text));
        Assert.Equal(new[] { false, true, false }, rows.Select(row => row._challengeNow.activeSelf));
    }
}
