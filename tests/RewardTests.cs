/*
 * Covers timed and login rewards and what persists through SaveMgr across a restart. Tests set
 * saved times such as the logout time before starting, then check the popups, balances and
 * TimeRewardCtrl widgets. Restart reloads the battle scene and logs in again, so that saved state
 * is read fresh.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RewardTests : GameTest
{
    /// <summary>
    /// Looked up on each use, so after a restart it refers to the new scene's control.
    /// </summary>
    TimeRewardCtrl TimeReward
    {
        get { return Find<BattleMainUiCtrl>()._timeRewardCtrl; }
    }

    void Restart()
    {
        Player.Start("BattleScene");
        Run("wait 2", "click LoginUiCtrl.OnClickStart", "wait 2");
    }

    [Fact]
    public void BackAfterTenMinutesTheLoginRewardPaysCoinThenEachGiftComesOnce()
    {
        // A logout 30 minutes in the past makes the login reward due at start.
        SaveMgr.SaveLogOutTime(DateTime.Now.AddMinutes(-30));
        StartGame();
        Assert.Equal("300", Find<LoginRewardPopUpCtrl>()._rewardCoinLb.text);
        // The gift popup waits until the login reward is confirmed.
        Assert.Null(UnityEngine.Object.FindObjectOfType<RewardTakePopUpCtrl>());

        Run("click LoginRewardPopUpCtrl.OnClickConfirm");
        Assert.Equal(300, ClCtrl.Instance.GetCoin());
        Assert.Equal("300 coin taken", LastToast());
        Assert.Equal("Gift", Find<RewardTakePopUpCtrl>()._titleLb.text);
        Assert.Equal(50, ClCtrl.Instance.GetCash());

        // With a logout only 5 minutes in the past, neither popup appears and cash stays at 50.
        SaveMgr.SaveLogOutTime(DateTime.Now.AddMinutes(-5));
        Restart();
        Assert.Null(UnityEngine.Object.FindObjectOfType<LoginRewardPopUpCtrl>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<RewardTakePopUpCtrl>());
        Assert.Equal(50, ClCtrl.Instance.GetCash());
    }

    [Fact]
    public void TheTimeRewardPaysCashOnceItsTimeIsUpThenWaits()
    {
        StartGame();
        Assert.True(TimeReward._btnGo.activeSelf);
        long cash = ClCtrl.Instance.GetCash();

        Run("click TimeRewardCtrl.OnClickTakeReward");
        long paid = ClCtrl.Instance.GetCash() - cash;
        Assert.Contains(paid, new long[] { 5, 10, 30 });
        Assert.Equal(paid.ToString(), TimeReward._getCntLb.text);
        // The next claim is set about one hour ahead. The 10-second window allows for test time
        // passing between the claim and this check.
        Assert.InRange((SaveMgr.LoadTimeReward() - DateTime.Now).TotalSeconds, 3590, 3600);

        Run("wait 2.5");
        // Once the claim finishes the button is hidden, so a second click is refused and pays
        // nothing.
        Assert.EndsWith("hidden", Refusal("click TimeRewardCtrl.OnClickTakeReward"));
        Assert.Equal(cash + paid, ClCtrl.Instance.GetCash());
        Assert.True(TimeReward._notYetGo.activeSelf);
        // The first word of the remaining time ends in minutes, for example "59m".
        Assert.EndsWith("m", TimeReward._remainTimeLb.text.Split(' ')[0]);
    }

    [Fact]
    public void TheRewardListShowsForAWhileOrUntilClosed()
    {
        StartGame();
        Run("click TimeRewardCtrl.OnClickListView");
        Assert.True(TimeReward._listGo.activeSelf);
        Run("click TimeRewardCtrl.OnClickCloseListView");
        Assert.False(TimeReward._listGo.activeSelf);
        // Without a close click, the list hides again within 3.1 seconds.
        Run("click TimeRewardCtrl.OnClickListView", "wait 3.1");
        Assert.False(TimeReward._listGo.activeSelf);
    }

    [Fact]
    public void AVideoAdMakesTheTimeRewardClaimableAtOnceThenCoolsDown()
    {
        StartGame();
        Run("click TimeRewardCtrl.OnClickTakeReward", "wait 2.5");
        Assert.False(TimeReward._btnGo.activeSelf);

        Run("click TimeRewardCtrl.OnClickNowGet");
        Assert.Contains("Video ad (finished)", Log);
        Assert.True(TimeReward._btnGo.activeSelf);
        Assert.True(TimeReward._viewRemainTimeGo.activeSelf);
        // Either label is accepted, because a second may tick by before the read: 30m or 29m 59s.
        Assert.Matches("^(30m|29m 59s)$", TimeReward._viewRemainTimeLb.text);
        long cash = ClCtrl.Instance.GetCash();
        Run("click TimeRewardCtrl.OnClickTakeReward");
        Assert.True(ClCtrl.Instance.GetCash() > cash);
    }

    [Fact]
    public void WhatTheGameSavesSurvivesARestart()
    {
        StartGame();
        Run("click TimeRewardCtrl.OnClickTakeReward");
        ClCtrl.Instance.CoinChange(1234);
        ClCtrl.Instance.AddItem(1003);
        ClCtrl.Instance.AutoGetLvUp();
        ClCtrl.Instance.InvenSizeLvUp(ItemParts.Boots);
        long coin = ClCtrl.Instance.GetCoin();
        long cash = ClCtrl.Instance.GetCash();
        string items = string.Join(",", ClCtrl.Instance.GetInvenItem()._itemList.Select(item => item.id + "x" + item.count));
        DateTime timeReward = SaveMgr.LoadTimeReward();

        // Reloading the scene without logging in already shows the saved balances, items and
        // levels, and the agree prompt stays hidden.
        Player.Start("BattleScene");
        Assert.False(Find<LogoUiCtrl>().AgreeGo.activeSelf);
        Assert.Equal(coin, ClCtrl.Instance.GetCoin());
        Assert.Equal(cash, ClCtrl.Instance.GetCash());
        Assert.Equal(items, string.Join(",", ClCtrl.Instance.GetInvenItem()._itemList.Select(item => item.id + "x" + item.count)));
        // One level-up each from the starting level gives 1 for auto-get and 1 for boots inventory
        // size.
        Assert.Equal(1, ClCtrl.Instance.GetAutoGetLv());
        Assert.Equal(1, ClCtrl.Instance.GetInvenSizeLv(ItemParts.Boots));
        Run("wait 2", "click LoginUiCtrl.OnClickStart", "wait 2");
        Assert.False(TimeReward._btnGo.activeSelf);
        Assert.Equal(timeReward, SaveMgr.LoadTimeReward());
    }
}
