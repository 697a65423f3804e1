/*
 * Checks the main battle loop on the battle screen. Taps damage the sandbag and drain the first
 * character's stamina. A broken sandbag drops boxes, which pay coin, cash or items when clicked,
 * fade, vanish, or get collected by the auto-get level. The base seeds UnityEngine.Random with 1
 * before each test. Battle and Boxes search the scene again on every access, so they always
 * reflect objects created or destroyed by the last Run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    BattleMainUiCtrl Battle
    {
        get { return Find<BattleMainUiCtrl>(); }
    }

    DropBoxCtrl[] Boxes
    {
        // Only boxes still in the scene are counted, so a collected or expired box drops out of
        // the array.
        get { return Battle._mainUi._dropBoxRoot.GetComponentsInChildren<DropBoxCtrl>(); }
    }

    /// <summary>
    /// Taps every 0.2 s until a box exists, with a cap of 200 taps so a sandbag that never breaks
    /// cannot loop forever. The closing one-second wait lets the drop settle before boxes are read.
    /// </summary>
    void TapUntilBoxes()
    {
        for (int i = 0; i < 200 && Boxes.Length == 0; i++)
        {
            Run("click BattleMainUiCtrl.OnClickScreen", "wait 0.2");
        }
        Run("wait 1");
    }

    [Fact]
    public void TapsHitTheSandbagUntilItBreaksDropsBoxesAndComesBack()
    {
        StartGame();
        // Slider references are kept so the same objects can be read before and after the taps.
        UISlider hp = Battle._sandbagCtrl._slider;
        UISlider stamina = Battle._mainUi._charHpSlider[0]._hpSlider;
        Assert.Equal(1f, hp.value);

        Run("click BattleMainUiCtrl.OnClickScreen");
        Assert.True(hp.value < 1f);
        Assert.True(stamina.value < 1f);
        LabelCtrl label = GameObject.FindWithTag("Effect").GetComponentsInChildren<LabelCtrl>().First();
        // The first damage label under the Effect tag shows the hit; a single tap deals at least
        // 10.
        Assert.True(int.Parse(label._label.text) >= 10);

        TapUntilBoxes();
        Assert.Equal(1, ClCtrl.Instance.GetMissionInfo()._missionValue._destroySandbagCnt);
        Assert.Equal(3, Boxes.Length);
        // HP back at 1 after the break shows a new sandbag took the broken one's place.
        Assert.Equal(1f, hp.value);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AtZeroStaminaTheCharacterIsGroggyUntilItRecovers()
    {
        StartGame();
        CharHpSlider slider = Battle._mainUi._charHpSlider[0];
        // Up to 100 taps, 0.1 s apart, until the first character's stamina reaches 0.
        for (int i = 0; i < 100 && slider._hpSlider.value > 0f; i++)
        {
            Run("click BattleMainUiCtrl.OnClickScreen", "wait 0.1");
        }
        Assert.Equal(0f, slider._hpSlider.value);
        Assert.True(slider._groggySlider.value > 0f);

        float hp = Battle._sandbagCtrl._slider.value;
        Run("click BattleMainUiCtrl.OnClickScreen");
        // While groggy, a tap does no damage: the sandbag HP stays unchanged.
        Assert.Equal(hp, Battle._sandbagCtrl._slider.value);
        Run("wait 3");
        // Within three seconds the groggy state ends and stamina is refilled to full.
        Assert.Equal(1f, slider._hpSlider.value);
    }

    [Fact]
    public void CharactersPunchByThemselvesAtTheirAutoSpeed()
    {
        StartGame();
        // No automatic punch lands in the first 1.5 s, but one lands by 2.5 s.
        Run("wait 1.5");
        Assert.Equal(1f, Battle._sandbagCtrl._slider.value);
        Run("wait 1");
        Assert.True(Battle._sandbagCtrl._slider.value < 1f);
    }

    [Fact]
    public void BoxesGiveCoinCashOrItems()
    {
        StartGame();
        TapUntilBoxes();
        foreach (DropBoxCtrl box in Boxes)
        {
            // Each box's reward and the totals before it are captured first, so the expected
            // amounts can be computed after the click.
            DropBoxData data = box.GetDropBoxData();
            long coin = ClCtrl.Instance.GetCoin();
            long cash = ClCtrl.Instance.GetCash();
            int items = ClCtrl.Instance.GetInvenItem()._itemList.Sum(item => item.count);
            Run("click DropBoxCtrl.OnClickBox", "wait 0.6");
            // Only the matching currency grows: for a Coin box with _count 30, coin rises by 30
            // and cash stays the same.
            Assert.Equal(coin + (data._type == RewardType.Coin ? data._count : 0), ClCtrl.Instance.GetCoin());
            Assert.Equal(cash + (data._type == RewardType.Cash ? data._count : 0), ClCtrl.Instance.GetCash());
            // An item box adds exactly one to the summed item counts.
            Assert.Equal(items + (data._dropItemId > 0 ? 1 : 0), ClCtrl.Instance.GetInvenItem()._itemList.Sum(item => item.count));
            // The top bar's coin label must show the new coin total.
            Assert.Equal(ClCtrl.Instance.GetCoin().ToString(), Find<TopUiCtrl>()._coinLb.text);
        }
        Assert.Empty(Boxes);
    }

    [Fact]
    public void AnItemBoxStaysWhenItsInventoryPartIsFull()
    {
        StartGame();
        // Fills every part's inventory with grade-6 items until IsPossibleAddItem refuses, so no
        // dropped item can fit.
        foreach (ItemParts parts in Enum.GetValues(typeof(ItemParts)))
        {
            while (ClCtrl.Instance.IsPossibleAddItem(parts))
            {
                ClCtrl.Instance.AddItem(DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(parts, 6).id);
            }
        }
        DropBoxCtrl itemBox = null;
        // Up to ten rounds: if no drop holds an item, waiting 10 s lets those boxes expire before
        // the next round of taps.
        for (int i = 0; i < 10 && itemBox == null; i++)
        {
            TapUntilBoxes();
            itemBox = Boxes.FirstOrDefault(box => box.GetDropBoxData()._dropItemId > 0);
            if (itemBox == null)
            {
                Run("wait 10");
            }
        }
        // The box's position in the array becomes the # index the click command uses.
        int index = Array.IndexOf(Boxes, itemBox);
        Run("click DropBoxCtrl#" + index + ".OnClickBox");
        // The refused box is still in the scene.
        Assert.Contains(Boxes, box => box == itemBox);
        Assert.Equal("The inventory is full", LastToast());
    }

    [Fact]
    public void BoxesFadeAndGoOnTime()
    {
        StartGame();
        TapUntilBoxes();
        DropBoxCtrl box = Boxes[0];
        Run("wait 5");
        Assert.False(box._tweenAlpha.isPlaying);
        Run("wait 2");
        Assert.True(box._tweenAlpha.isPlaying);
        Run("wait 3");
        // Between 5 and 7 seconds the box starts fading, and by 10 it is destroyed; Unity's ==
        // reports a destroyed object as null.
        Assert.True(box == null);
    }

    [Fact]
    public void TheAutoGetLevelCollectsBoxesByItself()
    {
        StartGame();
        // With auto-get level 9, some boxes vanish within five seconds without any click.
        ClCtrl.Instance.SetAutoGetLv(9);
        TapUntilBoxes();
        int boxes = Boxes.Length;
        Run("wait 5");
        Assert.True(Boxes.Length < boxes);
    }
}
