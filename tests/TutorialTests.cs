/*
 * Walks a new user through the tutorial chain and checks the gates it holds: which menus take the
 * enabled color, which skill buttons exist, at what values conditions complete, and which step
 * text shows. The constructor leaves each test with no tutorials done, and a test adds the ones it
 * needs with CompleteTutorials before StartGame. Shown reads the text of the first active tutorial
 * page, or null when none is up. In the first test Shown is null right after ConfirmTutorial.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    /// <summary>A new user, who has done no tutorial, unless the test saves its own.</summary>
    public TutorialTests()
    {
        CompleteTutorials();
    }

    /// <summary>
    /// Looked up on each read, so it finds the pop-up again after a restart.
    /// </summary>
    TutorialPopUpCtrl Tutorial
    {
        get { return Find<TutorialPopUpCtrl>(); }
    }

    string Shown()
    {
        // FirstOrDefault takes the first page whose root is active. With no page active it gives
        // null, and Shown returns null instead of reading a label.
        TutorialPopUp shown = Tutorial._tutorialPopUp.FirstOrDefault(popUp => popUp._rootGo.activeSelf);
        return shown == null ? null : shown._descLb.text;
    }

    BattleMainUiCtrl Battle
    {
        get { return Find<BattleMainUiCtrl>(); }
    }

    [Fact]
    public void TheTutorialLeadsANewUserFromTheFirstPunchToTheChallenge()
    {
        StartGame();
        Assert.Equal("Tap the screen and your fighter punches the sandbag.", Shown());
        ConfirmTutorial();
        Assert.Null(Shown());

        // The first punch pays 100 coin, checked against the amount read just before the tap.
        long coin = ClCtrl.Instance.GetCoin();
        Run("click BattleMainUiCtrl.OnClickScreen");
        Assert.Equal("Nice punch! Here is some coin.", Shown());
        Assert.Equal(coin + 100, ClCtrl.Instance.GetCoin());
        Run("click RewardTakePopUpCtrl.OnClickConfirm");
        ConfirmTutorial();

        // Punches every 0.1 seconds until a step text shows or 100 rounds pass. If none comes, the
        // next assert fails on null.
        for (int i = 0; i < 100 && Shown() == null; i++)
        {
            Run("wait 0.1", "click BattleMainUiCtrl.OnClickScreen");
        }
        Assert.Equal("Out of breath? The Fire Punch skill is open.", Shown());
        // The Fire Punch button does not exist until this step is confirmed, and then carries a
        // frame animation.
        Assert.Null(Object.FindObjectOfType<ActSkillOnceUiCtrl>());
        ConfirmTutorial();
        ActSkillOnceUiCtrl fire = Find<ActSkillOnceUiCtrl>();
        Assert.NotNull(fire.GetComponentInChildren<FrameAnim>());

        // 300 coin is added before the two enhance taps on the first character. Leaving the screen
        // then shows the buy-fighters step.
        ClCtrl.Instance.CoinChange(300);
        Run("click BattleMainUiCtrl.OnClickEnhanceOfChar", "click EnhanceCharUiCtrl.OnClickCharSelect _selectUi[0]._backSp",
            "click EnhanceCharItemUiCtrl#0.OnClickEnhance", "click EnhanceCharItemUiCtrl#0.OnClickEnhance",
            "click EnhanceCharUiCtrl.OnClickExit");
        Assert.Equal("Enhance more: new fighters can be bought now.", Shown());
        Run("click RewardTakePopUpCtrl.OnClickConfirm");
        ConfirmTutorial();
        // Confirming this step opens the character select tab and the enhance screen.
        Assert.True(ClCtrl.Instance.IsActiveMenu(TutorialActiveType.CharSelectTap));
        Assert.NotNull(Find<EnhanceCharUiCtrl>());
        Run("click EnhanceCharUiCtrl.OnClickExit");

        // Starts empty so the loop condition holds before the first punch. It punches until a box
        // with an item (_dropItemId above 0) is down, at most 300 rounds, then taps that box by
        // its child index. If none came, FindIndex gives -1 and the tap names box #-1.
        DropBoxCtrl[] boxes = new DropBoxCtrl[0];
        for (int i = 0; i < 300 && !boxes.Any(box => box.GetDropBoxData()._dropItemId > 0); i++)
        {
            Run("wait 0.1", "click BattleMainUiCtrl.OnClickScreen");
            boxes = Battle._mainUi._dropBoxRoot.GetComponentsInChildren<DropBoxCtrl>();
        }
        Run("wait 1", "click DropBoxCtrl#" + System.Array.FindIndex(boxes, box => box.GetDropBoxData()._dropItemId > 0) + ".OnClickBox", "wait 0.6");
        Assert.Equal("You got an item! Items and challenges are open now.", Shown());
        ConfirmTutorial();
        // Opening PvP after the item screen shows the challenge step, and no engine error was
        // logged on the whole path.
        Run("click EnhancePvPUiCtrl.OnClickClose", "click BattleMainUiCtrl.OnClickPvP", "wait 0.5");
        Assert.Equal("Beat the stages of each area to win a title.", Shown());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MenusOpenOnlyOnceTheirTutorialIsDone()
    {
        StartGame();
        // A locked menu stays visible and is marked only by the disable color from SettingMgr.
        Color disabled = SettingMgr.Instance._colorData._widgetDisableColor;
        Assert.Equal(disabled, Battle._bottomUi._sandbagWidget._changeWidget[0].color);
        Assert.Equal(disabled, Battle._bottomUi._pvpWidget._changeWidget[0].color);
        ConfirmTutorial();
        Run("click BattleMainUiCtrl.OnClickEnhanceOfChar");
        Assert.Equal(disabled, Find<EnhanceCharUiCtrl>()._selectTapWidget._changeWidget[0].color);

        // After saving tutorials 1, 5, 7 and 12 and restarting, the same three widgets take the
        // enable color.
        CompleteTutorials(1, 5, 7, 12);
        StartGame();
        Color enabled = SettingMgr.Instance._colorData._widgetEnableColor;
        Assert.Equal(enabled, Battle._bottomUi._sandbagWidget._changeWidget[0].color);
        Assert.Equal(enabled, Battle._bottomUi._pvpWidget._changeWidget[0].color);
        Run("click BattleMainUiCtrl.OnClickEnhanceOfChar");
        Assert.Equal(enabled, Find<EnhanceCharUiCtrl>()._selectTapWidget._changeWidget[0].color);
    }

    [Fact]
    public void ASkillButtonShowsOnlyOnceItsTutorialIsDone()
    {
        // With 14 and 15 done but not the Fire Punch step, there is no once-skill button, and two
        // save-time skill buttons sit under the skill root.
        CompleteTutorials(1, 14, 15);
        StartGame();
        Assert.Null(Object.FindObjectOfType<ActSkillOnceUiCtrl>());
        Assert.Equal(2, Battle._mainUi._actSkillUiRoot.GetComponentsInChildren<ActSkillSaveTimeUiCtrl>().Length);
    }

    [Fact]
    public void BuyingACharacterOpensItsSkillFreeOnce()
    {
        CompleteTutorials(1, 7);
        StartGame();
        // 200 cash is added before the buy. Cash is read after the buy and again after the
        // confirm, and the two must match, so opening the skill costs nothing.
        ClCtrl.Instance.CashChange(200);
        Run("click BattleMainUiCtrl.OnClickEnhanceOfChar", "click EnhanceCharUiCtrl.OnClickCharSelect _selectUi[1]._backSp",
            "click EnhanceCharUiCtrl.OnClickCharBuy", "click CharBuyPopUpCtrl.OnClickBuy", "click RewardTakePopUpCtrl.OnClickConfirm", "click EnhanceCharUiCtrl.OnClickExit");
        Assert.Equal("Mask joined! Its Big Mask skill is open, free this once.", Shown());
        long cash = ClCtrl.Instance.GetCash();
        ConfirmTutorial();
        Assert.True(ClCtrl.Instance.GetActSkillStatus(ActSkillType.BigMask));
        Assert.Equal(cash, ClCtrl.Instance.GetCash());
    }

    [Fact]
    public void ConditionsCompleteAtTheirThresholds()
    {
        StartGame();
        // Tutorial 7 stays open at power level 1 and completes at level 2.
        Character character = ClCtrl.Instance.GetCharacter(1000);
        character.powerLv = 1;
        ClCtrl.Instance.CheckTutorial(TutorialConditionType.CharKPowerLv);
        Assert.False(ClCtrl.Instance.IsCompletedTutorial(7));
        character.powerLv = 2;
        ClCtrl.Instance.CheckTutorial(TutorialConditionType.CharKPowerLv);
        Assert.True(ClCtrl.Instance.IsCompletedTutorial(7));

        // Coin set to exactly 400 leaves tutorial 12 open, and 500 completes it, so the threshold
        // is above 400 and at most 500.
        ClCtrl.Instance.CoinChange(400 - ClCtrl.Instance.GetCoin());
        ClCtrl.Instance.CheckTutorial(TutorialConditionType.SandbagCheck);
        Assert.False(ClCtrl.Instance.IsCompletedTutorial(12));
        ClCtrl.Instance.CoinChange(100);
        ClCtrl.Instance.CheckTutorial(TutorialConditionType.SandbagCheck);
        Assert.True(ClCtrl.Instance.IsCompletedTutorial(12));

        // Before any stage clear, tutorial 14 stays open. Clearing stage 10 completes 14 and 15 in
        // the same check.
        ClCtrl.Instance.CheckTutorial(TutorialConditionType.ChallengeStageClear);
        Assert.False(ClCtrl.Instance.IsCompletedTutorial(14));
        ClCtrl.Instance.ChallengeStageClear(10);
        ClCtrl.Instance.CheckTutorial(TutorialConditionType.ChallengeStageClear);
        Assert.True(ClCtrl.Instance.IsCompletedTutorial(14) && ClCtrl.Instance.IsCompletedTutorial(15));

        // With no character bought, the CharBuy check leaves tutorial 8 open.
        ClCtrl.Instance.CheckTutorial(TutorialConditionType.CharBuy);
        Assert.False(ClCtrl.Instance.IsCompletedTutorial(8));
    }

    [Fact]
    public void TheBoxTutorialFiresOnTheThirdBoxOnly()
    {
        // Tutorial 4 is left undone. Punches until three empty boxes (_dropItemId below 0) are
        // down, at most 200 rounds, and waits a second. It then opens them one by one: the step is
        // still open before each tap and done after the third.
        CompleteTutorials(1, 2, 3);
        StartGame();
        for (int i = 0; i < 200 && Battle._mainUi._dropBoxRoot.GetComponentsInChildren<DropBoxCtrl>().Count(box => box.GetDropBoxData()._dropItemId < 0) < 3; i++)
        {
            Run("click BattleMainUiCtrl.OnClickScreen", "wait 0.2");
        }
        Run("wait 1");
        DropBoxCtrl[] boxes = Battle._mainUi._dropBoxRoot.GetComponentsInChildren<DropBoxCtrl>().Where(box => box.GetDropBoxData()._dropItemId < 0).ToArray();
        for (int i = 0; i < 3; i++)
        {
            Assert.False(ClCtrl.Instance.IsCompletedTutorial(4));
            boxes[i].OnClickBox();
        }
        Assert.True(ClCtrl.Instance.IsCompletedTutorial(4));
    }
}
