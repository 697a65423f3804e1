/*
 * Tests active skills: cash cost, timers, extensions, cooldown and persistence across a restart.
 * OwnCharacters seeds the saved character list and CompleteTutorials is called before StartGame,
 * so the game loads with the chosen skills available. The checks read the countdown labels after
 * simulated waits and the state from ClCtrl.Instance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests : GameTest
{
    /// <summary>
    /// Builds a CharStatus holding one Init'ed Character per id and saves it, so the next start
    /// loads exactly these characters.
    /// </summary>
    static void OwnCharacters(params int[] ids)
    {
        CharStatus status = new CharStatus();
        foreach (int id in ids)
        {
            Character character = new Character();
            character.Init(id);
            status._charList.Add(character);
        }
        SaveMgr.SaveCharStatus(status);
    }

    [Fact]
    public void ACharacterSkillIsUsedForCashExtendedAndKeepsItsTime()
    {
        OwnCharacters(1000, 2000);
        CompleteTutorials(1, 8);
        StartGame();
        ActSkillSaveTimeUiCtrl skill = Find<ActSkillSaveTimeUiCtrl>();
        // The skill's use cost shows as 10 cash.
        Assert.Equal("10", skill._waitUi._costLb.text);

        Run("click ActSkillSaveTimeUiCtrl.OnClickSkillUse");
        Assert.Equal(40, ClCtrl.Instance.GetCash());
        Assert.True(ClCtrl.Instance.GetActSkillStatus(ActSkillType.BigMask));
        Assert.True(skill._skillUseUi._timePlusGo.activeSelf);
        Run("wait 2");
        // After 2 seconds 8s remain, so one use lasts 10 seconds.
        Assert.Equal("8s", skill._skillUseUi._remainTimeLb.text);

        Run("click ActSkillSaveTimeUiCtrl.OnClickSkillSaveOfx10");
        // With 40 cash the x10 extension is refused and nothing is charged.
        Assert.Equal("Not enough cash", LastToast());
        Assert.Equal(40, ClCtrl.Instance.GetCash());
        Run("click ActSkillSaveTimeUiCtrl.OnClickSkillSaveOfBase");
        Assert.Equal(30, ClCtrl.Instance.GetCash());
        // The base extension costs 10 cash and adds 10 seconds: 8 plus 10 gives 18s.
        Assert.Equal("18s", skill._skillUseUi._remainTimeLb.text);

        Run("click BattleMainUiCtrl.OnClickScreen");
        CharCtrl mask = Find<BattleMainUiCtrl>()._mainUi._userRoot.GetComponentsInChildren<CharCtrl>().Single(c => c.GetActSkillType() == ActSkillType.BigMask);
        Assert.Equal("skill", mask.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationState.GetCurrent(0).AnimationName);

        // After a restart the remaining time is kept, at 15 to 18 seconds, and after 20 more
        // seconds the skill has ended and the wait UI is back.
        Player.Start("BattleScene");
        Run("wait 2", "click LoginUiCtrl.OnClickStart", "wait 2");
        Assert.InRange(ClCtrl.Instance.GetActSkillRemainTime(ActSkillType.BigMask), 15, 18);
        Assert.True(Find<ActSkillSaveTimeUiCtrl>()._skillUseUi._rootGo.activeSelf);
        Run("wait 20");
        Assert.False(ClCtrl.Instance.GetActSkillStatus(ActSkillType.BigMask));
        Assert.True(Find<ActSkillSaveTimeUiCtrl>()._waitUi._rootGo.activeSelf);
    }

    [Fact]
    public void FirePunchFiresOnceThenCoolsDown()
    {
        CompleteTutorials(1, 3);
        StartGame();
        ActSkillOnceUiCtrl skill = Find<ActSkillOnceUiCtrl>();
        Assert.Equal("Ready", skill._statusLb.text);

        Run("click ActSkillOnceUiCtrl.OnClickSkill");
        Assert.Equal("30s", skill._statusLb.text);
        Assert.True(ClCtrl.Instance.GetActSkillStatus(ActSkillType.FirePunch));
        // One use adds one to the FirePunch entry of the mission skill counter.
        Assert.Equal(1, ClCtrl.Instance.GetMissionInfo()._missionValue._actSkillCnt[(int)ActSkillType.FirePunch]);
        Run("wait 2");
        // The 30-second cooldown counts down, reading 28s after a 2-second wait.
        Assert.Equal("28s", skill._statusLb.text);
    }

    [Fact]
    public void MadnessTakesItsOwnSlotWhileAutoPunchIsLocked()
    {
        CompleteTutorials(Enumerable.Range(1, 14).ToArray());
        StartGame();
        // With all of tutorials 1 to 14 complete, the two skill controls sit at different
        // positions.
        Assert.NotEqual(Find<ActSkillOnceUiCtrl>().transform.localPosition, Find<ActSkillSaveTimeUiCtrl>().transform.localPosition);
    }

    [Fact]
    public void MadnessIsBoughtWithCashOrWithAVideoAd()
    {
        CompleteTutorials(1, 14, 15);
        StartGame();
        Run("click ActSkillSaveTimeUiCtrl.OnClickSkillUse");
        AutoSkillBuyPopUpCtrl popUp = Find<AutoSkillBuyPopUpCtrl>();
        Assert.Equal("10", popUp._cashLb.text);
        Run("click AutoSkillBuyPopUpCtrl.OnClickBuy");
        Assert.Equal(40, ClCtrl.Instance.GetCash());
        Assert.True(ClCtrl.Instance.GetActSkillStatus(ActSkillType.MadnessMode));
        Assert.NotNull(Find<BattleMainUiCtrl>()._mainUi._userRoot.GetComponentInChildren<CharCtrl>().GetComponentInChildren<FrameAnim>());

        // Madness lasts no longer than 10.5 seconds.
        Run("wait 10.5");
        Assert.False(ClCtrl.Instance.GetActSkillStatus(ActSkillType.MadnessMode));
        // Taking 40 cash leaves 0, so the cash buy fails with a toast.
        ClCtrl.Instance.CashChange(-40);
        Run("click ActSkillSaveTimeUiCtrl.OnClickSkillUse", "click AutoSkillBuyPopUpCtrl.OnClickBuy");
        Assert.Equal("Not enough cash", LastToast());
        Assert.False(ClCtrl.Instance.GetActSkillStatus(ActSkillType.MadnessMode));

        Run("click AutoSkillBuyPopUpCtrl.OnClickView");
        Assert.Contains("Video ad (finished)", Log);
        Assert.True(ClCtrl.Instance.GetActSkillStatus(ActSkillType.MadnessMode));
        // Activating through the video ad charges nothing, so cash stays at 0.
        Assert.Equal(0, ClCtrl.Instance.GetCash());
    }
}
