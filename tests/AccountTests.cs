/*
 * Checks Facebook linking and coupons by driving the real scene through the GameTest helpers. Each
 * test sets what the game reads before StartLogin or StartGame builds the scene: GAME_FACEBOOK_ID,
 * GAME_DATA_DIR, or a coupons-used.json file in ServerDir. It then checks local saves through
 * SaveMgr, server rows through ParseStore, and the newest toast. Pointing GAME_DATA_DIR at a new
 * empty folder between two starts, while ServerDir stays the same, plays a second device with no
 * local data but the same server.
 */
using System;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
    [Fact]
    public void AFreeFacebookIdIsLinkedToThisUser()
    {
        // Whatever id is set here is the one the link saves, as the assertions below show; the
        // base constructor clears it to null before every test.
        Environment.SetEnvironmentVariable("GAME_FACEBOOK_ID", "fb-111");
        StartLogin();
        // The login screen's Facebook button shows while nothing is linked and hides once the link
        // succeeds, as checked at the end of this test.
        Assert.True(Find<LoginUiCtrl>()._facebookGo.activeSelf);
        // The short wait lets the link finish before its results are read.
        Run("click LoginUiCtrl.OnClickFaceBook", "wait 0.2");
        Assert.Equal("fb-111", SaveMgr.LoadFaceBookId());
        // The fresh server folder holds one UserInfo row, so Single fails if the link added a
        // second row or none exists.
        Assert.Equal("fb-111", (string)ParseStore.Objects("UserInfo").Single()["FaceBookId"]);
        Assert.Equal("Facebook linked", LastToast());
        Assert.False(Find<LoginUiCtrl>()._facebookGo.activeSelf);
    }

    [Fact]
    public void WithoutSignInTheLinkFails()
    {
        // With GAME_FACEBOOK_ID left null by the base constructor, the link from settings has no
        // id and fails.
        StartGame();
        Run("click TopUiCtrl.OnClickSetting", "click SettingUiCtrl.OnClickFaceBook", "wait 0.2");
        Assert.Equal("Facebook link failed", LastToast());
        // A failed link leaves the saved id as an empty string rather than null.
        Assert.Equal("", SaveMgr.LoadFaceBookId());
        Assert.True(Find<SettingUiCtrl>()._fbSettingUi._loginBtn.activeSelf);
    }

    [Fact]
    public void AnIdLinkedElsewhereLoadsThatGameOnASecondDevice()
    {
        Environment.SetEnvironmentVariable("GAME_FACEBOOK_ID", "fb-222");
        StartGame();
        // CoinChange and CashChange take a delta, so subtracting the current value sets an exact
        // amount: starting from 0 coin, the change is +1234.
        ClCtrl.Instance.CoinChange(1234 - ClCtrl.Instance.GetCoin());
        ClCtrl.Instance.CashChange(77 - ClCtrl.Instance.GetCash());
        ClCtrl.Instance.BuySkin(1000, CharSkin.Skin1, true);
        ClCtrl.Instance.EquipSkin(1000, CharSkin.Skin1);
        ClCtrl.Instance.AddItem(1001);
        // Saved before the restart below, so the linked user carries tutorials 1 and 3, and only
        // these, as completed.
        CompleteTutorials(1, 3);
        StartLogin();
        Run("click LoginUiCtrl.OnClickFaceBook", "wait 0.2");

        // New local data, same ServerDir: the second start below is a different user on the same
        // server.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game-data").FullName);
        StartGame();
        // Zero coin shows the second device began without the first user's progress.
        Assert.Equal(0, ClCtrl.Instance.GetCoin());
        // The fresh data folder lacks the all-complete tutorial save the base constructor wrote,
        // so a tutorial step covers the screen and must be confirmed first.
        ConfirmTutorial();
        Run("click TopUiCtrl.OnClickSetting", "click SettingUiCtrl.OnClickFaceBook", "wait 0.2");
        // fb-222 already belongs to another user, so the link opens this popup instead of linking.
        Assert.NotNull(Find<FaceBookLinkPopUpCtrl>());
        Run("click FaceBookLinkPopUpCtrl.OnClickLoad", "wait 0.2");
        Assert.Equal("fb-222", SaveMgr.LoadFaceBookId());
        // Loading lands back on the logo screen; the agreement stays hidden there because the
        // loaded user has already agreed.
        Assert.False(Find<LogoUiCtrl>().AgreeGo.activeSelf);
        Assert.Equal(1234, ClCtrl.Instance.GetCoin());
        Assert.Equal(77, ClCtrl.Instance.GetCash());

        // A further start proves the skin, the item and tutorial 3 were saved locally and did not
        // just sit in memory.
        StartGame();
        Assert.Equal((int)CharSkin.Skin1, ClCtrl.Instance.GetCharacter(1000).equipSkin);
        Assert.Equal(1001, ClCtrl.Instance.GetItemListByParts(ItemParts.Gloves).Single().id);
        Assert.True(ClCtrl.Instance.IsCompletedTutorial(3));
    }

    [Fact]
    public void SavingMovesTheIdToThisUser()
    {
        Environment.SetEnvironmentVariable("GAME_FACEBOOK_ID", "fb-333");
        StartLogin();
        Run("click LoginUiCtrl.OnClickFaceBook", "wait 0.2");
        // Kept so the first user's server row can be found again after the second user takes the
        // id.
        string first = ParseUser.CurrentUser.ObjectId;

        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game-data").FullName);
        StartLogin();
        Run("click LoginUiCtrl.OnClickFaceBook", "wait 0.2");
        // The popup has no exit button, so the player must choose save or load; Refusal returns
        // the refused click line, which ends with this reason.
        Assert.EndsWith("no such button", Refusal("click FaceBookLinkPopUpCtrl.OnClickExitBase"));
        Run("click FaceBookLinkPopUpCtrl.OnClickSave", "wait 0.2");
        Assert.Equal("This game is linked now", LastToast());
        Run("click LoginUiCtrl.OnClickStart", "wait 2");
        Assert.NotNull(Find<BattleMainUiCtrl>());
        Assert.Equal("fb-333", SaveMgr.LoadFaceBookId());
        // Saving on the second user clears the first user's FaceBookId to an empty string, so
        // exactly one row holds fb-333.
        Assert.Equal("", (string)ParseStore.Objects("UserInfo").Single(row => (string)row["UserId"] == first)["FaceBookId"]);
        Assert.Equal("fb-333", (string)ParseStore.Objects("UserInfo").Single(row => (string)row["UserId"] == ParseUser.CurrentUser.ObjectId)["FaceBookId"]);
    }

    [Fact]
    public void ACouponGivesItsRewardsOncePerUser()
    {
        // Written before the scene starts, so the server sees COIN5000 as already used by another
        // user.
        File.WriteAllText(Path.Combine(ServerDir, "coupons-used.json"), "{ \"COIN5000\": [ \"someone\" ] }");
        StartLogin();
        Run("click LoginUiCtrl.OnClickCoupon");
        CouponUiCtrl coupon = Find<CouponUiCtrl>();
        Run("click CouponUiCtrl.OnClickOk");
        // OK with an empty input does nothing and shows no toast.
        Assert.Null(LastToast());

        Run("type CouponUiCtrl._uiInput welcome100", "click CouponUiCtrl.OnClickOk");
        Assert.Equal(100, ClCtrl.Instance.GetCash());
        Assert.Equal("Coupon reward", Find<RewardTakePopUpCtrl>()._titleLb.text);
        // A successful coupon clears the input field.
        Assert.Equal("", coupon._uiInput.value);
        Run("click RewardTakePopUpCtrl.OnClickConfirm");

        // The upper-case code counts as the same coupon already used, so matching ignores case.
        Run("type CouponUiCtrl._uiInput WELCOME100", "click CouponUiCtrl.OnClickOk");
        Assert.Equal("Coupon already used", LastToast());
        Run("wait 1", "click CouponUiCtrl.OnClickOk");
        // After the wait, a second OK on the same code still adds nothing: cash stays at 100.
        Assert.Equal(100, ClCtrl.Instance.GetCash());
    }

    /// <summary>
    /// Each row is one code and the toast it must produce; COIN5000 fails because the
    /// coupons-used.json written below lists another user for it.
    /// </summary>
    [Theory]
    [InlineData("OLDCODE", "Coupon expired")]
    [InlineData("COIN5000", "Coupon used up")]
    [InlineData("NOSUCHCODE", "No such coupon")]
    public void ABadCouponShowsWhyItFailed(string code, string toast)
    {
        File.WriteAllText(Path.Combine(ServerDir, "coupons-used.json"), "{ \"COIN5000\": [ \"someone\" ] }");
        StartGame();
        Run("click TopUiCtrl.OnClickSetting", "click SettingUiCtrl.OnClickCoupon", "type CouponUiCtrl._uiInput " + code, "click CouponUiCtrl.OnClickOk");
        Assert.Equal(toast, LastToast());
        // A refused coupon leaves cash at the 50 that StartGame's path ends with.
        Assert.Equal(50, ClCtrl.Instance.GetCash());
    }
}
