/*
 * Drives the game's menus end to end through GameTest, asserting on UI labels, on currency read
 * from ClCtrl.Instance and on what SaveMgr has stored. Each test starts the game, opens a menu
 * with scripted clicks passed to Run, and checks state after each step. Settings-based tests go
 * through OpenSettings, so the settings panel is already open when they begin. Several tests
 * restart the scene or clear the cache part way through and then check what persisted. The cash
 * and coin checks compare against a balance read just before the click, so they do not rely on a
 * fixed starting amount.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Resolved on every read through the "Audio" tag, so after a scene restart it returns the new
    /// scene's music source rather than a stale reference.
    /// </summary>
    AudioSource Bgm
    {
        get { return GameObject.FindWithTag("Audio").GetComponent<AudioSource>(); }
    }

    /// <summary>
    /// StartGame must come first, because the TopUiCtrl settings button only exists once the game
    /// has started.
    /// </summary>
    void OpenSettings()
    {
        StartGame();
        Run("click TopUiCtrl.OnClickSetting");
    }

    [Fact]
    public void ACompletedMissionPaysItsCashAndMovesToTheNext()
    {
        StartGame();
        // Counts one broken sandbag, which is enough to meet the first level's goal, as the "1/1"
        // check below shows.
        ClCtrl.Instance.DestroySandbagCntUp();
        Run("click BattleMainUiCtrl.OnClickMission");
        MissionPopUpItemCtrl[] rows = Find<MissionPopUpCtrl>()._itemRoot.GetComponentsInChildren<MissionPopUpItemCtrl>();
        // The mission popup builds one row per mission, 17 in all here.
        Assert.Equal(17, rows.Length);
        MissionPopUpItemCtrl destroy = rows.Single(row => row._descLb.text.StartsWith("Sandbags broken"));
        Assert.Equal("1/1", destroy._goalLb.text);
        // The completed sandbag mission is expected at the top of the list, so the unnamed reward
        // click below lands on it.
        Assert.Same(destroy, rows[0]);

        long cash = ClCtrl.Instance.GetCash();
        Run("click MissionPopUpItemCtrl.OnClickReward");
        // Claiming pays exactly 10 cash over the balance read just before the click.
        Assert.Equal(cash + 10, ClCtrl.Instance.GetCash());
        Assert.Equal("Mission complete: 10 cash", LastToast());
        Assert.Equal("Sandbags broken Lv.2", destroy._descLb.text);
        // After the claim the same row moves to level 2 with a fresh goal of 5, keeping the single
        // kill already counted, so it is no longer complete.
        Assert.Equal("1/5", destroy._goalLb.text);
        Assert.False(ClCtrl.Instance.IsMissionComplete(MissionType.DestroySandbag));
    }

    [Fact]
    public void MailRewardsAreTakenWithAToast()
    {
        OpenSettings();
        Run("click SettingUiCtrl.OnClickMail");
        // Opening mail closes the settings panel rather than stacking on top of it.
        Assert.Null(Object.FindObjectOfType<SettingUiCtrl>());
        MailItemUiCtrl[] mails = Find<MailUiCtrl>()._itemRoot.GetComponentsInChildren<MailItemUiCtrl>();
        Assert.Equal(6, mails.Length);

        long coin = ClCtrl.Instance.GetCoin();
        long cash = ClCtrl.Instance.GetCash();
        // The first two mails are accepted one after the other. The two checks below cover their
        // rewards combined: 1000 coin and 10000 cash.
        Run("click MailItemUiCtrl#0.OnClickAccept", "click MailItemUiCtrl#1.OnClickAccept");
        Assert.Equal(coin + 1000, ClCtrl.Instance.GetCoin());
        Assert.Equal(cash + 10000, ClCtrl.Instance.GetCash());
        Assert.Equal("Accepted", mails[0]._acceptLb.text);
        Assert.Equal("Mail reward taken", LastToast());
    }

    [Fact]
    public void SettingsSwitchAndAreKept()
    {
        OpenSettings();
        Assert.True(Bgm.isPlaying);
        // Turns music, sound and push off in one pass. The label then reads "On", which is the
        // action the button now offers.
        Run("click SettingUiCtrl.OnClickBgm", "click SettingUiCtrl.OnClickSound", "click SettingUiCtrl.OnClickPush");
        Assert.False(Bgm.isPlaying);
        Assert.Equal("On", Find<SettingUiCtrl>()._bgmLb.text);
        Assert.Contains("LiveOps push off", Log);

        // Reloading the scene shows that all three switches were saved as off and that music stays
        // silent on load.
        Player.Start("BattleScene");
        Run("wait 2");
        SettingSaveData settings = ClCtrl.Instance.GetSettingSaveData();
        Assert.False(settings._isBgmOn || settings._isSoundOn || settings._isPushOn);
        Assert.False(Bgm.isPlaying);
        // Logging in again and reopening settings shows that one music click restores playback
        // from the saved off state.
        Run("click LoginUiCtrl.OnClickStart", "wait 2", "click TopUiCtrl.OnClickSetting", "click SettingUiCtrl.OnClickBgm");
        Assert.True(Bgm.isPlaying);
        Run("click SettingUiCtrl.OnClickExit");
        Assert.Null(Object.FindObjectOfType<SettingUiCtrl>());
    }

    [Fact]
    public void TheFacebookLikePaysOnceOnTheReturnToTheGame()
    {
        OpenSettings();
        long cash = ClCtrl.Instance.GetCash();
        Run("click SettingUiCtrl.OnClickFaceBookLike");
        // The like click opens an external Facebook page and credits 30 cash right away.
        Assert.Contains(Application.OpenedUrls, url => url.StartsWith("https://www.facebook.com/"));
        Assert.Equal(cash + 30, ClCtrl.Instance.GetCash());
        Assert.Equal("Accepted", Find<SettingUiCtrl>()._fbLikeBtnLb.text);

        // Closing and reopening settings rebuilds the panel, which shows the like was saved and
        // its button collider stays disabled.
        Run("click RewardTakePopUpCtrl.OnClickConfirm", "click SettingUiCtrl.OnClickExit", "click TopUiCtrl.OnClickSetting");
        Assert.True(SaveMgr.IsFaceBookLike());
        Assert.False(Find<SettingUiCtrl>()._fbLikeBtn._colliderList[0].enabled);
    }

    [Fact]
    public void ClearingTheCacheStartsTheGameAnew()
    {
        OpenSettings();
        string userId = SaveMgr.LoadUserId();
        ClCtrl.Instance.CoinChange(500);
        // The short wait lets the cache clear reload the logo scene before the checks below run.
        Run("click SettingUiCtrl.OnClickCacheClear", "wait 0.1");
        Assert.Equal("", SaveMgr.LoadUserId());
        Assert.True(Find<LogoUiCtrl>().AgreeGo.activeSelf);
        Assert.Equal(0, ClCtrl.Instance.GetCoin());
        Run("click LogoUiCtrl.OnClickAgree", "wait 2", "click LoginUiCtrl.OnClickStart", "wait 2");
        // Agreeing and logging in again creates a fresh user id, different from the one read
        // before the clear.
        Assert.NotEqual(userId, SaveMgr.LoadUserId());
        Assert.NotNull(Find<BattleMainUiCtrl>());
        // Passing the joined errors as the message shows every logged engine error if this check
        // fails.
        Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
    }

    [Fact]
    public void TheAlbumShowsCharactersItemsAndSandbags()
    {
        OpenSettings();
        // Adds 500 cash so that the character and skin purchases below can be paid for.
        ClCtrl.Instance.CashChange(500);
        Run("click SettingUiCtrl.OnClickAlbumView");
        AlbumUiCtrl album = Find<AlbumUiCtrl>();
        AlbumCharUiCtrl chars = Find<AlbumCharUiCtrl>();
        // Selects the second character slot, buys character 2000, then dismisses the reward popup.
        Run("click AlbumCharUiCtrl.OnClickCharSelect _selectUi[1]._backSp", "click AlbumCharUiCtrl.OnClickCharBuy", "click CharBuyPopUpCtrl.OnClickBuy", "click RewardTakePopUpCtrl.OnClickConfirm");
        Assert.True(ClCtrl.Instance.IsExistChar(2000));
        Run("click AlbumCharUiCtrl.OnClickCharSkinSelect _charUi._skinSelectBackSp[1]", "click AlbumCharUiCtrl.OnClickCharBuy", "click CharSkinBuyPopUpCtrl.OnClickBuy", "click RewardTakePopUpCtrl.OnClickConfirm");
        Assert.True(ClCtrl.Instance.GetCharacter(2000).hasSkin1);
        // Going back to skin 0 and equipping it sets equipSkin back to 0, even though skin 1 is
        // owned.
        Run("click AlbumCharUiCtrl.OnClickCharSkinSelect _charUi._skinSelectBackSp[0]", "click AlbumCharUiCtrl.OnClickEquipSkin");
        Assert.Equal(0, ClCtrl.Instance.GetCharacter(2000).equipSkin);

        ClCtrl.Instance.AddItem(1013);
        // Switches to the item tab, then to its second sub-tab. The character view is hidden as a
        // result.
        Run("click AlbumUiCtrl.OnClickTap _selectBackSp[1]", "click AlbumItemUiCtrl.OnClickTap _selectBackSp[1]");
        Assert.False(chars.gameObject.activeSelf);
        AlbumItemItemUiCtrl[] items = Find<AlbumItemUiCtrl>()._listRootGo.GetComponentsInChildren<AlbumItemItemUiCtrl>();
        // In this sub-tab only the first three entries show as obtained once item 1013 has been
        // added.
        Assert.Equal(new[] { true, true, true, false, false, false }, items.Select(item => item._getItemRoot.activeSelf));

        // Sets the sandbag id to 2 so that paging right from sandbag 1 can reach a second sandbag.
        ClCtrl.Instance.SetSandbagId(2);
        Run("click AlbumUiCtrl.OnClickTap _selectBackSp[2]");
        AlbumSandbagUiCtrl sandbags = Find<AlbumSandbagUiCtrl>();
        Run("click AlbumSandbagItemUiCtrl#0.OnClick");
        Assert.True(sandbags._detailViewGo.activeSelf);
        Assert.Equal("Sandbag 1", sandbags._nameLb.text);
        Run("click AlbumSandbagUiCtrl.OnClickRightView");
        Assert.Equal("Texture/Sandbag/sandbag2", sandbags._sandbagTx.mainTexture.name);
        // A second right page shows "Lv.2" in the level label.
        Run("click AlbumSandbagUiCtrl.OnClickRightView");
        Assert.Equal("Lv.2", sandbags._lvLb.text);
        Run("click AlbumSandbagUiCtrl.OnClickLeftView", "click AlbumSandbagUiCtrl.OnClickListView");
        Assert.True(sandbags._listGo.activeSelf);
        Run("click AlbumUiCtrl.OnClickExit");
        Assert.Null(Object.FindObjectOfType<AlbumUiCtrl>());
    }
}
