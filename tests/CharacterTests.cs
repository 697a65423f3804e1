/*
 * Checks the character enhance screen, opened from the battle screen. It covers buying characters
 * for cash, the battle lineup that follows ownership, refused or cancelled purchases, stat
 * enhancement paid in coin or cash, level caps, and skin preview, purchase and equipping.
 * OpenEnhanceChar taps a character slot by index. Slot 0 is the owned starting character 1000.
 * Slot 1 is character 2000, named Mask, and costs 200 cash.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests : GameTest
{
    EnhanceCharUiCtrl OpenEnhanceChar(int selectIdx)
    {
        // The slot's background sprite, picked by index in the click command, is the target the
        // player taps.
        Run("click BattleMainUiCtrl.OnClickEnhanceOfChar", "click EnhanceCharUiCtrl.OnClickCharSelect _selectUi[" + selectIdx + "]._backSp");
        return Find<EnhanceCharUiCtrl>();
    }

    [Fact]
    public void BuyingACharacterSpendsCashAndBringsItToTheBattle()
    {
        StartGame();
        // Setting exactly 300 cash makes the result easy to compute: 300 - 200 = 100 after the
        // buy.
        ClCtrl.Instance.CashChange(300 - ClCtrl.Instance.GetCash());
        EnhanceCharUiCtrl enhance = OpenEnhanceChar(1);
        Assert.True(enhance._charBuyUi._rootGo.activeSelf);
        Assert.Equal("200", enhance._charBuyUi._buyCashLb.text);

        Run("click EnhanceCharUiCtrl.OnClickCharBuy", "click CharBuyPopUpCtrl.OnClickBuy");
        Assert.Equal(100, ClCtrl.Instance.GetCash());
        Assert.True(ClCtrl.Instance.IsExistChar(2000));
        Assert.Equal("Mask bought", LastToast());
        // Once bought, the slot switches from the buy view to the character view.
        Assert.True(enhance._charViewUi._rootGo.activeSelf);
        // The bought character joins the battle at once, next to the starting one.
        Assert.Equal(2, Find<BattleMainUiCtrl>()._mainUi._userRoot.GetComponentsInChildren<CharCtrl>().Length);
        Assert.Equal("Mask", Find<RewardTakePopUpCtrl>()._descLb.text);
    }

    [Fact]
    public void TheLineupFollowsTheCharactersOwned()
    {
        StartGame();
        // Though 5000 is bought before 3000, the second HP slider shows 3000, so slot order
        // follows character id rather than buy order.
        ClCtrl.Instance.BuyChar(5000, true);
        ClCtrl.Instance.BuyChar(3000, true);
        BattleMainUiCtrl battle = Find<BattleMainUiCtrl>();
        Assert.Equal("3000_Base", battle._mainUi._charHpSlider[1]._charIconSp.spriteName);
        CharCtrl kay = battle._mainUi._userRoot.GetComponentsInChildren<CharCtrl>()[0];
        // The first character in the battle stands at the position stored for K_BeatKJelly.
        Assert.Equal(battle._mainUi._charPosInfo[(int)CharPosType.K_BeatKJelly], kay.transform.localPosition);
    }

    [Fact]
    public void ShortOfCashOrClosingBuysNothing()
    {
        StartGame();
        ClCtrl.Instance.CashChange(300 - ClCtrl.Instance.GetCash());
        // Slot 4 costs more than 300 cash, so tapping buy shows a toast and never opens the popup.
        OpenEnhanceChar(4);
        Run("click EnhanceCharUiCtrl.OnClickCharBuy");
        Assert.Null(Object.FindObjectOfType<CharBuyPopUpCtrl>());
        Assert.Equal("Not enough cash", LastToast());

        Run("click EnhanceCharUiCtrl.OnClickExit");
        OpenEnhanceChar(1);
        // Closing the popup cancels the purchase: nothing is bought and the 300 cash is kept.
        Run("click EnhanceCharUiCtrl.OnClickCharBuy", "wait 1", "click CharBuyPopUpCtrl.OnClickClose");
        Assert.Equal("Purchase cancelled", LastToast());
        Assert.False(ClCtrl.Instance.IsExistChar(2000));
        Assert.Equal(300, ClCtrl.Instance.GetCash());
    }

    [Fact]
    public void EnhancingRaisesEachStatForItsCost()
    {
        StartGame();
        ClCtrl.Instance.CoinChange(1000 - ClCtrl.Instance.GetCoin());
        ClCtrl.Instance.CashChange(100 - ClCtrl.Instance.GetCash());
        OpenEnhanceChar(0);
        Character character = ClCtrl.Instance.GetCharacter(1000);

        // The wait lets the enhance button accept a second tap; power level 1 costs 100 and level
        // 2 costs 200, leaving 700 coin.
        Run("click EnhanceCharItemUiCtrl#0.OnClickEnhance", "wait 0.6", "click EnhanceCharItemUiCtrl#0.OnClickEnhance");
        Assert.Equal(2, character.powerLv);
        Assert.Equal(1000 - 100 - 200, ClCtrl.Instance.GetCoin());
        Assert.Equal(18, character.GetStat(CharStat.Power));
        Assert.Equal("Character enhanced", LastToast());

        Run("click EnhanceCharItemUiCtrl#1.OnClickEnhance", "click EnhanceCharItemUiCtrl#2.OnClickEnhance",
            "click EnhanceCharItemUiCtrl#3.OnClickEnhance", "click EnhanceCharItemUiCtrl#4.OnClickEnhance");
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { character.hpLv, character.criDmgLv, character.criProbLv, character.actSkillLv });
        // HP 100, critical damage 150, critical chance 150 and active skill 300 spend exactly the
        // remaining 700, leaving 0 coin.
        Assert.Equal(700 - 100 - 150 - 150 - 300, ClCtrl.Instance.GetCoin());

        // Auto speed is paid in cash: 10 of the 100.
        Run("click EnhanceCharItemUiCtrl#5.OnClickEnhance");
        Assert.Equal(1, character.autoSpeedLv);
        Assert.Equal(90, ClCtrl.Instance.GetCash());
        Assert.Equal(28, character.GetStat(CharStat.AutoSpeed));
    }

    [Fact]
    public void EnhancingStopsAtTheTopLevelOrShortOfCoin()
    {
        StartGame();
        OpenEnhanceChar(0);
        Character character = ClCtrl.Instance.GetCharacter(1000);
        // The 50 added coin is less than the 100 that power level 1 costs, so the button is
        // disabled.
        ClCtrl.Instance.CoinChange(50);
        Assert.EndsWith("disabled", Refusal("click EnhanceCharItemUiCtrl#0.OnClickEnhance"));
        Assert.Equal(0, character.powerLv);

        character.hpLv = 9;
        ClCtrl.Instance.CoinChange(100000);
        // HP level 9 is the top level, so even 100,050 coin cannot buy another; the coin stays at
        // 0 + 50 + 100000.
        Assert.EndsWith("disabled", Refusal("click EnhanceCharItemUiCtrl#1.OnClickEnhance"));
        Assert.Equal(9, character.hpLv);
        Assert.Equal(100050, ClCtrl.Instance.GetCoin());
    }

    [Fact]
    public void SkinsArePreviewedBoughtAndEquipped()
    {
        StartGame();
        ClCtrl.Instance.CashChange(500 - ClCtrl.Instance.GetCash());
        EnhanceCharUiCtrl enhance = OpenEnhanceChar(0);
        // Picking a skin only previews it on the character view; the buy button shows because the
        // skin is not owned yet.
        Run("click EnhanceCharUiCtrl.OnClickCharViewSkinSelect _charViewUi._skinSelectBackSp[1]");
        Assert.Equal("skin1", enhance._charViewUi._charUiCtrl.GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.Skin.Name);
        Assert.True(enhance._charViewUi._skinBuyBtn.activeSelf);

        Run("click EnhanceCharUiCtrl.OnClickSkinBuy", "click CharSkinBuyPopUpCtrl.OnClickBuy", "click RewardTakePopUpCtrl.OnClickConfirm");
        Character character = ClCtrl.Instance.GetCharacter(1000);
        Assert.True(character.hasSkin1);
        // The skin costs 100 cash and is equipped on purchase, as the battle character's skin name
        // shows.
        Assert.Equal(400, ClCtrl.Instance.GetCash());
        Assert.Equal(13, character.GetStat(CharStat.Power));
        CharCtrl battleChar = Find<BattleMainUiCtrl>()._mainUi._userRoot.GetComponentInChildren<CharCtrl>();
        Assert.Equal("skin1", battleChar.GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.Skin.Name);

        // Picking the owned base skin and equipping it switches both the saved equipSkin and the
        // battle character back.
        Run("click EnhanceCharUiCtrl.OnClickCharViewSkinSelect _charViewUi._skinSelectBackSp[0]", "click EnhanceCharUiCtrl.OnClickEquipSkin");
        Assert.Equal((int)CharSkin.Base, character.equipSkin);
        Assert.Equal("base", battleChar.GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.Skin.Name);

        Run("click EnhanceCharUiCtrl.OnClickExit");
        enhance = OpenEnhanceChar(3);
        // On slot 3, which is not owned yet, skins can be previewed from the buy view; the cash
        // price stays 200.
        Run("click EnhanceCharUiCtrl.OnClickCharBuySkinSelect _charBuyUi._skinSelectBackSp[2]");
        Assert.Equal("skin2", enhance._charBuyUi._charUiCtrl.GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.Skin.Name);
        Assert.Equal("200", enhance._charBuyUi._buyCashLb.text);
    }
}
