/*
 * Checks when a tap reaches a button and when the scene player turns it down. The end of a refusal
 * names the reason: "disabled" for a switched-off button, or "covered by" plus the object on top.
 * For a target that cannot be found, the text after ": " is "no such button". The last test quits
 * and reads back what objects saved as they were destroyed.
 */
using Parse;
using UnityEngine;
using Xunit;

public class TapTests : GameTest
{
    [Fact]
    public void ButtonsThatTheCodeSwitchesOffHidesOrCoversRefuseTheTap()
    {
        // With the like already saved, the like button in the settings is expected to be disabled.
        // Tutorials 1 and 3 leave PvP and place-enhance switched off.
        SaveMgr.SaveFaceBookLike();
        CompleteTutorials(1, 3);
        StartGame();
        Assert.EndsWith("disabled", Refusal("click BattleMainUiCtrl.OnClickPvP"));
        Assert.EndsWith("disabled", Refusal("click BattleMainUiCtrl.OnClickEnhanceOfPlace"));
        Run("click BattleMainUiCtrl.OnClickMission");
        Assert.EndsWith("disabled", Refusal("click MissionPopUpItemCtrl.OnClickReward"));
        // The first skill tap fires the skill, and a second tap at once is refused.
        Run("click MissionPopUpCtrl.OnClickExitBase", "click ActSkillOnceUiCtrl.OnClickSkill");
        Assert.EndsWith("disabled", Refusal("click ActSkillOnceUiCtrl.OnClickSkill"));
        // Taking the time reward puts the remaining-time view over the button, so a second tap is
        // refused as covered.
        Run("click TimeRewardCtrl.OnClickNowGet");
        Assert.EndsWith("covered by ViewRemainTime", Refusal("click TimeRewardCtrl.OnClickNowGet"));

        // Item 1001 gives the item list a first entry. After choosing its upgrade, the confirm
        // button still refuses the tap.
        ClCtrl.Instance.AddItem(1001);
        Run("click BattleMainUiCtrl.OnClickEnhanceOfItem", "click EnhancePvPItemUiCtrl#0.OnClickUpgradeBtn");
        Assert.EndsWith("disabled", Refusal("click EnhancePvPUiCtrl.OnClickUpgrade"));
        Run("click EnhancePvPUiCtrl.OnClickClose", "click BattleMainUiCtrl.OnClickEnhanceOfChar");
        // The second character slot refuses the tap in both the enhance screen and the album.
        Assert.EndsWith("disabled", Refusal("click EnhanceCharUiCtrl.OnClickCharSelect _selectUi[1]._backSp"));
        Run("click EnhanceCharUiCtrl.OnClickExit", "click TopUiCtrl.OnClickSetting");
        Assert.EndsWith("disabled", Refusal("click SettingUiCtrl.OnClickFaceBookLike"));
        Run("click SettingUiCtrl.OnClickAlbumView");
        Assert.EndsWith("disabled", Refusal("click AlbumCharUiCtrl.OnClickCharSelect _selectUi[1]._backSp"));
        Run("click AlbumUiCtrl.OnClickExit", "click TopUiCtrl.OnClickSetting", "click SettingUiCtrl.OnClickMail", "click MailItemUiCtrl#0.OnClickAccept");
        Assert.EndsWith("disabled", Refusal("click MailItemUiCtrl#0.OnClickAccept"));
        // Split(": ")[1] takes the text after the first separator of the refusal.
        Assert.Equal("no such button", Refusal("click MailUiCtrl.OnClickAccept").Split(": ")[1]);

        // NetworkScene's PvP Bot Create command is run first. Tutorial 5 is then added and the
        // game restarted.
        Player.Start("NetworkScene");
        Run("gui PvP Bot Create", "wait 0.2");
        CompleteTutorials(1, 3, 5);
        StartGame();
        Run("click BattleMainUiCtrl.OnClickPvP", "wait 0.5");
        ConfirmTutorial();
        Run("click ChallengeSelectUiCtrl.OnClickRightBtn", "wait 0.5");
        Assert.EndsWith("disabled", Refusal("click ChallengeSelectUiCtrl.OnClickStartBtn"));
        // Subtracting the current cash brings it to exactly zero. With no cash, the change button
        // in PvP select is expected to be disabled after the team is named.
        ClCtrl.Instance.CashChange(-ClCtrl.Instance.GetCash());
        Run("click ChallengeMainUiCtrl.OnClickPvPMode", "type TeamNamePopUpCtrl._uiInput Punchers", "click TeamNamePopUpCtrl.OnClickConfirm",
            "click TeamNameConfirmPopUpCtrl.OnClickConfirm", "wait 0.2", "click PvPMsgPopUpCtrl.OnClickExitBase");
        Assert.EndsWith("disabled", Refusal("click PvPSelectUiCtrl.OnClickChange"));
    }

    [Fact]
    public void APopUpOrAScreenTakesTheTapsOnWhatLiesUnderIt()
    {
        StartGame();
        // The enhance screen covers both the shop button and the screen tap. Settings opened over
        // it and closed again leave it in place, so the shop works only once it is closed.
        Run("click BattleMainUiCtrl.OnClickEnhanceOfItem");
        Assert.EndsWith("covered by EnhancePvPUi", Refusal("click BattleMainUiCtrl.OnClickShop"));
        Assert.EndsWith("covered by EnhancePvPUi", Refusal("click BattleMainUiCtrl.OnClickScreen"));
        Run("click TopUiCtrl.OnClickSetting", "click SettingUiCtrl.OnClickExit", "click EnhancePvPUiCtrl.OnClickClose", "click BattleMainUiCtrl.OnClickShop");
        Assert.NotNull(Find<ShopUiCtrl>());

        // A forced Rev 2 saved before StartLogin makes the update pop-up cover the login start
        // button.
        NetworkInfo info = ParseObject.Create<NetworkInfo>();
        info["Rev"] = 2;
        info["IsForce"] = true;
        info.SaveAsync();
        StartLogin();
        Assert.EndsWith("covered by NewVerPopUp", Refusal("click LoginUiCtrl.OnClickStart"));
    }

    [Fact]
    public void QuitDestroysEveryObjectSoWhatTheyKeepOnDestroyIsSaved()
    {
        CompleteTutorials(1, 3);
        StartGame();
        // Quit leaves no root objects. The once-skill end time saved on destroy lies 26 to 29
        // seconds ahead of now, after the skill fired and two seconds passed, which leaves room
        // for the test's own run time.
        Run("click ActSkillOnceUiCtrl.OnClickSkill", "wait 2", "quit");
        Assert.Empty(Engine.Roots);
        Assert.InRange((System.DateTime.Parse(SaveMgr.LoadActSkillRemainTimeData().onceSkillDateTime) - System.DateTime.Now).TotalSeconds, 26, 29);
    }
}
