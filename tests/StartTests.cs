/*
 * Runs the app's start-up through the scene player and checks each stage. The stages are the
 * agreement on a first launch, guest sign-up in the Parse store, a returning launch, the version
 * check and the top bar. Each test starts BattleScene, either with Player.Start or through
 * StartGame. It then feeds scripted commands to Run and checks the UI objects, the Log of calls
 * and the Parse rows. Refusal is used where a tap must be turned down, and its message ends with
 * the reason.
 */
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartShowsTheAgreementThenTheLogin()
    {
        Player.Start("BattleScene");
        LogoUiCtrl logo = Find<LogoUiCtrl>();
        // A fresh save shows the agreement panel. Its sprite, the terms link and the title checked
        // at the end all carry the same language suffix.
        Assert.True(logo.AgreeGo.activeSelf);
        Assert.Equal("privacypolicy_txt_en01", logo.agreeSps[0].spriteName);

        Run("click LogoUiCtrl.OnClickTouch", "click LogoUiCtrl.OnClickRuleView");
        Assert.True(logo.AgreeUi.activeInHierarchy);
        // The rule view is expected to call OpenURL. The test reads that call back from Log.
        Assert.Contains("OpenURL: http://terms.provision.example/provision/provision.php?lang=en", Log);

        // One second after agreeing, the agreement is gone but no login screen exists yet. It
        // appears only after a further second, so both sides of that delay are checked.
        Run("click LogoUiCtrl.OnClickAgree", "wait 1");
        Assert.False(logo.AgreeGo.activeSelf);
        Assert.Null(Object.FindObjectOfType<LoginUiCtrl>());
        Run("wait 1");
        Assert.Equal("title_en", Find<LoginUiCtrl>()._titleSp.spriteName);
    }

    [Fact]
    public void GuestLoginSignsUpAndStartsTheBattle()
    {
        StartGame();

        // Guest sign-up stores the new id locally and creates exactly one UserId row whose
        // objectId is that id. It logs in with the id as username and links one UserInfo row to
        // the user's objectId.
        string userId = SaveMgr.LoadUserId();
        Assert.NotEmpty(userId);
        Assert.Single(ParseStore.Objects("UserId"), row => (string)row["objectId"] == userId);
        Assert.Equal(userId, ParseUser.CurrentUser.Username);
        Assert.Single(ParseStore.Objects("UserInfo"), row => (string)row["UserId"] == ParseUser.CurrentUser.ObjectId);
        // Logging in with the id as both name and password fails, so the password is not the id.
        Assert.True(ParseUser.LogInAsync(userId, userId).IsFaulted);

        // The battle opens with a single fighter, the first sandbag texture, the active-skill UI
        // and the base character's icon in the first HP slot.
        BattleMainUiCtrl battle = Find<BattleMainUiCtrl>();
        Assert.Single(battle.GetComponentsInChildren<CharCtrl>());
        Assert.Equal("Texture/Sandbag/sandbag1", battle._sandbagCtrl._sandbagTx.mainTexture.name);
        Assert.NotNull(Find<ActSkillUiCtrl>());
        Assert.Equal("1000_Base", battle._mainUi._charHpSlider[0]._charIconSp.spriteName);
    }

    [Fact]
    public void ReturnStartSkipsTheAgreementAndLogsInAsTheSameUser()
    {
        StartGame();
        string userId = SaveMgr.LoadUserId();

        // The second start reuses the save left by StartGame. No agreement shows, the login is
        // signed in as the stored user, and UserId still holds one row, so no second guest was
        // made.
        Player.Start("BattleScene");
        Assert.False(Find<LogoUiCtrl>().AgreeGo.activeSelf);
        Run("wait 2");
        Assert.NotNull(Find<LoginUiCtrl>());
        Assert.Equal(userId, ParseUser.CurrentUser.Username);
        Assert.Single(ParseStore.Objects("UserId"));
        Run("click LoginUiCtrl.OnClickStart", "wait 2");
        Assert.NotNull(Find<BattleMainUiCtrl>());
    }

    [Theory]
    [InlineData(2, true, true)]
    [InlineData(2, false, true)]
    [InlineData(1, false, false)]
    public void VersionCheckOpensTheUpdateWhenTheServerIsNewer(int rev, bool isForce, bool opens)
    {
        NetworkInfo info = ParseObject.Create<NetworkInfo>();
        info["Rev"] = rev;
        info["IsForce"] = isForce;
        // The row is saved before the scene starts so the version check can read it.
        info.SaveAsync();

        Player.Start("BattleScene");
        Run("click LogoUiCtrl.OnClickAgree", "wait 2");

        NewVerPopUpCtrl popUp = Object.FindObjectOfType<NewVerPopUpCtrl>();
        Assert.Equal(opens, popUp != null);
        if (opens)
        {
            Assert.Equal(!isForce, popUp._exitBtn.activeSelf);
            Run("click NewVerPopUpCtrl.OnClickMove");
            Assert.Contains("OpenURL: market://details?id=com.dalrovan.fighter", Log);
            // While the pop-up is up, the login's touch area stays hidden.
            Assert.False(Find<LoginUiCtrl>()._touchScreenGo.activeSelf);
            if (isForce)
            {
                Assert.EndsWith("hidden", Refusal("click NewVerPopUpCtrl.OnClickExit"));
                return;
            }
            Run("click NewVerPopUpCtrl.OnClickExit");
            Assert.Null(Object.FindObjectOfType<NewVerPopUpCtrl>());
        }
        Assert.True(Find<LoginUiCtrl>()._touchScreenGo.activeSelf);
    }

    [Fact]
    public void TopBarFollowsCoinAndCashHidesInBattleAndOpensTheSettings()
    {
        StartGame();
        TopUiCtrl top = Find<TopUiCtrl>();
        // Cash has a starting amount, so it is compared against itself plus 5. Coin reads "120"
        // after CoinChange(120), so it starts at zero here. The labels change without a wait.
        long cash = ClCtrl.Instance.GetCash();
        Assert.Equal(cash.ToString(), top._cashLb.text);

        ClCtrl.Instance.CoinChange(120);
        ClCtrl.Instance.CashChange(5);
        Assert.Equal("120", top._coinLb.text);
        Assert.Equal((cash + 5).ToString(), top._cashLb.text);

        // The bar's active state follows the event's flag directly.
        LvEventMgr.SendTopUiActiveEvent(new LvEventMgr.TopUiActiveEventArgs(false));
        Assert.False(top.gameObject.activeSelf);
        LvEventMgr.SendTopUiActiveEvent(new LvEventMgr.TopUiActiveEventArgs(true));
        Assert.True(top.gameObject.activeSelf);

        Run("click TopUiCtrl.OnClickSetting");
        Assert.NotNull(Find<SettingUiCtrl>());
    }
}
