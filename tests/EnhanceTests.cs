/*
 * Checks the place and item enhancement screens. Place enhancement raises the sandbag level for
 * coin and the auto-get level for cash, with refusals at a level cap or when short of funds. Item
 * enhancement merges two items of one grade into the next grade for coin, and moves to the next
 * grade the player owns. The inventory can be enlarged for cash. Each test sets exact coin or cash
 * first, so each cost shows up as the difference.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnhanceTests : GameTest
{
    [Fact]
    public void EnhancingThePlaceLevelsTheSandbagForCoinAndAutoGetForCash()
    {
        StartGame();
        ClCtrl.Instance.CoinChange(600 - ClCtrl.Instance.GetCoin());
        ClCtrl.Instance.CashChange(15 - ClCtrl.Instance.GetCash());
        Run("click BattleMainUiCtrl.OnClickEnhanceOfPlace");

        // The sandbag upgrade costs 500 of the 600 coin and swaps in the level-2 texture.
        Run("click EnhancePlaceItemUiCtrl#0.OnClickEnhance");
        Assert.Equal(2, ClCtrl.Instance.GetSandbagId());
        Assert.Equal(100, ClCtrl.Instance.GetCoin());
        Assert.Equal("Texture/Sandbag/sandbag2", Find<BattleMainUiCtrl>()._sandbagCtrl._sandbagTx.mainTexture.name);
        // The 100 coin left is too little for the next level, so the button is disabled and the id
        // stays 2.
        Assert.EndsWith("disabled", Refusal("click EnhancePlaceItemUiCtrl#0.OnClickEnhance"));
        Assert.Equal(2, ClCtrl.Instance.GetSandbagId());

        // Auto get costs 10 of the 15 cash; the 5 left cannot pay for another level.
        Run("click EnhancePlaceItemUiCtrl#1.OnClickEnhance");
        Assert.Equal(1, ClCtrl.Instance.GetAutoGetLv());
        Assert.Equal(5, ClCtrl.Instance.GetCash());
        Assert.EndsWith("disabled", Refusal("click EnhancePlaceItemUiCtrl#1.OnClickEnhance"));
        Assert.Equal(1, ClCtrl.Instance.GetAutoGetLv());
        Assert.Equal(5, ClCtrl.Instance.GetCash());
    }

    [Fact]
    public void TheLastSandbagLevelsNoFurther()
    {
        StartGame();
        // Sandbag 5 is the last level, so enhancement is refused however much coin is held.
        ClCtrl.Instance.SetSandbagId(5);
        ClCtrl.Instance.CoinChange(100000);
        Run("click BattleMainUiCtrl.OnClickEnhanceOfPlace");
        Assert.EndsWith("disabled", Refusal("click EnhancePlaceItemUiCtrl#0.OnClickEnhance"));
        Assert.Equal(5, ClCtrl.Instance.GetSandbagId());
        Assert.Equal(100000, ClCtrl.Instance.GetCoin());
    }

    [Fact]
    public void TwoItemsUpgradeIntoOneOfTheNextGradeForCoin()
    {
        StartGame();
        // Two grade-1 gloves are the pair an upgrade needs.
        ClCtrl.Instance.AddItem(1001);
        ClCtrl.Instance.AddItem(1001);
        ClCtrl.Instance.CoinChange(400 - ClCtrl.Instance.GetCoin());
        Run("click BattleMainUiCtrl.OnClickEnhanceOfItem", "click EnhancePvPUiCtrl.OnClickTap _tapBackSp[0]");
        EnhancePvPUiCtrl enhance = Find<EnhancePvPUiCtrl>();
        Assert.Equal("item_gloves_1", enhance._itemInfo._itemSp.spriteName);

        // The upgrade costs 300 of the 400 coin and leaves one 1002 glove, which is then equipped.
        Run("click EnhancePvPItemUiCtrl#0.OnClickUpgradeBtn", "click EnhancePvPUiCtrl.OnClickUpgrade");
        Assert.Equal("Item upgraded", LastToast());
        Assert.Equal(100, ClCtrl.Instance.GetCoin());
        Assert.Equal(1002, ClCtrl.Instance.GetEquipItemId(ItemParts.Gloves));
        Assert.Single(ClCtrl.Instance.GetItemListByParts(ItemParts.Gloves));
        Assert.Equal("item_gloves_2", enhance._itemInfo._itemSp.spriteName);

        ClCtrl.Instance.AddItem(1002);
        // Two 1002 gloves are present, but the 100 coin left is below that grade's 900 upgrade
        // cost, so the button is disabled and both stay.
        Run("wait 1", "click EnhancePvPItemUiCtrl#0.OnClickUpgradeBtn");
        Assert.EndsWith("disabled", Refusal("click EnhancePvPUiCtrl.OnClickUpgrade"));
        Assert.Equal(2, ClCtrl.Instance.GetItemListByParts(ItemParts.Gloves)[0].count);

        Run("click EnhancePvPUiCtrl.OnClickTap _tapBackSp[5]");
        // Tab 5 selects the Heart part and shows its own info panel.
        Assert.Equal(ItemParts.Heart, ClCtrl.Instance.GetItemTap());
        Assert.True(enhance._itemInfo._heartGo.activeSelf);
    }

    [Fact]
    public void AfterAnUpgradeTheScreenMovesOnToTheNextGradeOwnedOrEquipped()
    {
        StartGame();
        ClCtrl.Instance.AddItem(1003);
        ClCtrl.Instance.AddItem(1001);
        ClCtrl.Instance.AddItem(1001);
        ClCtrl.Instance.CoinChange(300);
        // Row 1 upgrades the two 1001 gloves into one 1002, and the info then shows 1002's upgrade
        // cost of 900.
        Run("click BattleMainUiCtrl.OnClickEnhanceOfItem", "click EnhancePvPItemUiCtrl#1.OnClickUpgradeBtn", "click EnhancePvPUiCtrl.OnClickUpgrade");
        Assert.Equal(1, ClCtrl.Instance.GetItemListByParts(ItemParts.Gloves).Single(item => item.id == 1002).count);
        Assert.Equal("900", Find<EnhancePvPUiCtrl>()._itemInfo._upgradeCostLb.text);
    }

    [Fact]
    public void ATabAtTheLargestSizeHidesTheRowsOfTheTabBefore()
    {
        StartGame();
        // Raises the first part's inventory size index to 9 before adding 51 gloves, so the list
        // uses the largest size.
        ClCtrl.Instance.GetInvenSize()._size[0] = 9;
        for (int i = 0; i < 51; i++)
        {
            ClCtrl.Instance.AddItem(1011);
        }
        Run("click BattleMainUiCtrl.OnClickEnhanceOfItem", "click EnhancePvPUiCtrl.OnClickTap _tapBackSp[0]");
        // Only 10 rows are built, because the rows of the tab before are hidden.
        Assert.Equal(10, Find<EnhancePvPUiCtrl>()._listRootGo.GetComponentsInChildren<EnhancePvPListItemUiCtrl>().Length);
    }

    [Fact]
    public void TheInventoryIsEnlargedForCash()
    {
        StartGame();
        ClCtrl.Instance.CashChange(15 - ClCtrl.Instance.GetCash());
        Run("click BattleMainUiCtrl.OnClickEnhanceOfItem", "click EnhancePvPUiCtrl.OnClickTap _tapBackSp[0]");
        // The gloves inventory starts at size 5.
        Assert.Equal(5, ClCtrl.Instance.GetInvenSize(ItemParts.Gloves));

        // Enlarging costs 10 of the 15 cash and doubles the size to 10.
        Run("click EnhancePvPListItemUiCtrl#1.OnClickInvenSizeUp", "click CommonBuyPopUpCtrl.OnClickBuy");
        Assert.Equal(5, ClCtrl.Instance.GetCash());
        Assert.Equal(10, ClCtrl.Instance.GetInvenSize(ItemParts.Gloves));
        Assert.Equal("Inventory enlarged", LastToast());

        // The next enlargement row is disabled, so no buy popup opens and the size stays 10.
        Assert.EndsWith("disabled", Refusal("click EnhancePvPListItemUiCtrl#2.OnClickInvenSizeUp"));
        Assert.Null(Object.FindObjectOfType<CommonBuyPopUpCtrl>());
        Assert.Equal(10, ClCtrl.Instance.GetInvenSize(ItemParts.Gloves));
    }
}
