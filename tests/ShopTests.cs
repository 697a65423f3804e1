/*
 * Exercises the shop tabs, item boxes, store purchases and offerwalls through scripted clicks.
 * Items reads the current tab's rows, and ItemName picks whichever of a row's banner or list label
 * is shown. Store purchases are paid only while BecomeInappManager.PayForTest(true) is set, and a
 * finally block switches it back off. Cash checks start from the 50 cash that a new game holds.
 */
using System;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Read again on each access, so after a tab change it returns the rebuilt rows.
    /// </summary>
    ShopItemUiCtrl[] Items
    {
        get { return Find<ShopUiCtrl>()._listRootGo.GetComponentsInChildren<ShopItemUiCtrl>(); }
    }

    /// <summary>
    /// The tap index selects a shop tab by its background sprite: 0 lists money items, 1 coin, and
    /// 3 offerwalls.
    /// </summary>
    void OpenShop(int tap)
    {
        Run("click BattleMainUiCtrl.OnClickShop", "click ShopUiCtrl.OnClickTap _tapBackSp[" + tap + "]");
    }

    [Fact]
    public void AnItemBoxIsBoughtWithCashAndLeadsToTheItemScreen()
    {
        StartGame();
        Run("click BattleMainUiCtrl.OnClickShop");
        Assert.Equal(new[] { "Item box", "Rare box", "Rare box x10", "Beat" }, Items.Select(ItemName));
        int items = ClCtrl.Instance.GetInvenItem()._itemList.Sum(item => item.count);

        Run("click ShopItemUiCtrl#0.OnClickBuy", "click ItemBoxBuyPopUpCtrl.OnClickBuy", "wait 0.7");
        // One item box costs 20 cash (50 to 30) and adds one item to the inventory count.
        Assert.Equal(30, ClCtrl.Instance.GetCash());
        Assert.Equal(items + 1, ClCtrl.Instance.GetInvenItem()._itemList.Sum(item => item.count));
        ItemBoxBuyResultPopUpCtrl result = Find<ItemBoxBuyResultPopUpCtrl>();
        Assert.True(result._singleUi._rootGo.activeSelf);
        Assert.EndsWith("grade 1", result._singleUi._nameLb.text);

        Run("click ItemBoxBuyResultPopUpCtrl.OnClickMoveEnhanceUi");
        Assert.Null(UnityEngine.Object.FindObjectOfType<ShopUiCtrl>());
        Assert.NotNull(Find<EnhancePvPUiCtrl>());
        Assert.True(ClCtrl.Instance.IsUiPopUpActive());
    }

    [Fact]
    public void ShortOfCashOrClosingBuysNothing()
    {
        StartGame();
        Run("click BattleMainUiCtrl.OnClickShop");
        // At 50 cash the ten-box button is disabled, so the click is refused.
        Assert.EndsWith("disabled", Refusal("click ShopItemUiCtrl#2.OnClickBuy"));
        Assert.Equal(50, ClCtrl.Instance.GetCash());
        ClCtrl.Instance.CashChange(1000);
        // Closing the purchase popup after adding 1000 cash keeps the full 1050.
        Run("click ShopItemUiCtrl#2.OnClickBuy", "click ItemBoxBuyPopUpCtrl.OnClickClose");
        Assert.Equal(1050, ClCtrl.Instance.GetCash());
        Assert.Equal("Purchase cancelled", LastToast());
        Assert.Null(UnityEngine.Object.FindObjectOfType<ItemBoxBuyPopUpCtrl>());
    }

    [Fact]
    public void TenBoxesShowEachItemThenAllTogether()
    {
        StartGame();
        ClCtrl.Instance.CashChange(250);
        Run("click BattleMainUiCtrl.OnClickShop", "click ShopItemUiCtrl#2.OnClickBuy", "click ItemBoxBuyPopUpCtrl.OnClickBuy", "wait 0.7");
        ItemBoxBuyResultPopUpCtrl result = Find<ItemBoxBuyResultPopUpCtrl>();
        Assert.True(result._effectUi._rootGo.activeSelf);
        // After the reveal effect, the ten boxes show together in the multi view within 6 seconds.
        Run("wait 6");
        Assert.True(result._multiUi._rootGo.activeSelf);
        Assert.EndsWith("_4", result._multiUi._iconSp[0].spriteName);
        Assert.Equal("10 items", result._multiUi._msgLb.text);
    }

    [Fact]
    public void ACharacterBannerIsBoughtAtTheStoreOnce()
    {
        StartGame();
        Run("click BattleMainUiCtrl.OnClickShop");
        Assert.Equal("$2.99", Items[3]._bannerUi._costLb.text);
        // The finally block switches fake payment back off even if Run throws.
        BecomeInappManager.PayForTest(true);
        try
        {
            Run("click ShopItemUiCtrl#3.OnClickBuy", "wait 0.1");
        }
        finally
        {
            BecomeInappManager.PayForTest(false);
        }
        Assert.True(ClCtrl.Instance.IsExistChar(3000));
        Assert.Equal("Beat", Find<RewardTakePopUpCtrl>()._descLb.text);
        Assert.Equal(50, ClCtrl.Instance.GetCash());
        // The character banner can be bought only once, so its button is disabled afterwards.
        Assert.EndsWith("disabled", Refusal("click ShopItemUiCtrl#3.OnClickBuy"));
        Assert.Equal(SettingMgr.Instance._colorData._widgetEnableColor, Items[0]._listUi._buyBtnWidget._changeWidget[0].color);
    }

    [Fact]
    public void CoinIsBoughtWithCash()
    {
        StartGame();
        long coin = ClCtrl.Instance.GetCoin();
        OpenShop(1);
        Run("click ShopItemUiCtrl#0.OnClickBuy", "click ItemBoxBuyPopUpCtrl.OnClickBuy", "wait 0.7");
        Assert.Equal(coin + 1000, ClCtrl.Instance.GetCoin());
        // 1000 coin cost 10 cash, taking 50 down to 40.
        Assert.Equal(40, ClCtrl.Instance.GetCash());
    }

    [Fact]
    public void AMoneyItemIsGrantedOnlyWhenTheStorePays()
    {
        StartGame();
        OpenShop(0);
        Assert.Equal("$0.99", Items[0]._listUi._costLb.text);
        Run("click ShopItemUiCtrl#0.OnClickBuy");
        // Without fake payment the store reports the purchase unpaid and nothing is granted.
        Assert.Contains("Purchase cash_100: unpaid", Log);
        Assert.Equal(50, ClCtrl.Instance.GetCash());

        BecomeInappManager.PayForTest(true);
        try
        {
            Run("click ShopItemUiCtrl#0.OnClickBuy", "wait 0.1");
        }
        finally
        {
            BecomeInappManager.PayForTest(false);
        }
        Assert.Equal(150, ClCtrl.Instance.GetCash());
        Assert.Equal("100", Find<RewardTakePopUpCtrl>()._descLb.text);
        // The paid cash is also saved to the single UserInfo server row.
        Assert.Equal(150L, ParseStore.Objects("UserInfo").Single()["Cash"]);
    }

    [Theory]
    [InlineData("Japanese", "120円")]
    [InlineData("Korean", "₩1,100")]
    [InlineData("ChineseTraditional", "NT$30")]
    public void PricesShowByTheLanguage(string language, string price)
    {
        // The language is set before StartGame, so the price labels are formatted for it.
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
        StartGame();
        OpenShop(0);
        Assert.Equal(price, Items[0]._listUi._costLb.text);
    }

    [Fact]
    public void OfferwallsGoToTheirPlugin()
    {
        StartGame();
        OpenShop(3);
        Assert.Equal(new[] { "Free cash 1" }, Items.Select(ItemName));
        Run("click ShopItemUiCtrl#0.OnClickBuy");
        Assert.Contains("Offerwall 4", Log);

        // Switching to Korean and clicking the tab again rebuilds the offerwall list with 4 rows.
        // Rows 0 and 2 open offerwalls 1 and 3.
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Korean");
        Run("click ShopUiCtrl.OnClickTap _tapBackSp[3]");
        Assert.Equal(4, Items.Length);
        Run("click ShopItemUiCtrl#0.OnClickBuy", "click ShopItemUiCtrl#2.OnClickBuy");
        Assert.Contains("Offerwall 1", Log);
        Assert.Contains("Offerwall 3", Log);
    }

    /// <summary>
    /// Banner rows and list rows keep their names in separate labels, so the active root decides
    /// which one is read.
    /// </summary>
    static string ItemName(ShopItemUiCtrl item)
    {
        return item._bannerUi._rootGo.activeSelf ? item._bannerUi._nameLb.text : item._listUi._nameLb.text;
    }
}
