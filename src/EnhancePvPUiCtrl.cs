/*
 * Drives the PvP equipment enhance screen, which has one tab per ItemParts value, a panel for the
 * equipped item of the selected part with its upgrade button, and a grid of owned items five to a
 * row. Init reads the selected part and its equipped id from ClCtrl, draws everything, then
 * subscribes to item-status and coin events so later changes redraw parts of the screen; OnDestroy
 * removes both subscriptions. _selectParts and _itemId are shared by every refresh method, and
 * _itemId can move away from the equipped item through list callbacks or the grade walk in
 * HandleItemStatusChangeEvent. Heart has no grid and shows a scaled Spine animation and percentage
 * labels instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Inspector references for the equipped-item panel; the heart objects matter only for the Heart
/// part, and the upgrade labels are filled by UpdateUiOfUpgradeBtn.
/// </summary>
[Serializable]
public class EnhancePvPEquipItemInfo
{
    public GameObject _heartGo;
    public Spine.Unity.SkeletonAnimation _heartAnim;
    /// <summary>
    /// Change receives whether the upgrade can be bought right now.
    /// </summary>
    public WidgetSupport _upgradeWidget;
    public UISprite _itemBackSp;
    public UISprite _itemSp;
    public UILabel _nameLb;
    public UILabel _descLb;
    public UILabel _heartLb;
    public UILabel _upgradeDescLb;
    public UILabel _upgradeCostLb;
}


/// <summary>
/// Enhance PvP UI制御
/// </summary>
public class EnhancePvPUiCtrl : EnhanceSubUiCtrl
{
    public GameObject _noneMsgGo;
    public GameObject _enhanceGo;
    public GameObject _effectRoot;
    /// <summary>
    /// Indexed by (int)ItemParts, so the tab order in the inspector must follow the enum order;
    /// GetSelectItemPartsByBackSp relies on the same mapping.
    /// </summary>
    public UISprite[] _tapBackSp;
    /// <summary>
    /// Also indexed by (int)ItemParts; UpdateUiOfTapIndicaor touches an entry for every enum value,
    /// so it needs at least that many entries.
    /// </summary>
    public GameObject[] _indicatorSp;
    public GameObject _uiScrollView;
    public GameObject _listRootGo;
    public EnhancePvPEquipItemInfo _itemInfo;

    /// <summary>
    /// Pool of button effects handed out by GetEffect.
    /// </summary>
    List<FrameAnim> _effectList = new List<FrameAnim>();
    /// <summary>
    /// Grid rows created on demand by ActivateListItem; rows past the count in use are deactivated,
    /// not destroyed.
    /// </summary>
    List<EnhancePvPListItemUiCtrl> _itemList = new List<EnhancePvPListItemUiCtrl>();

    /// <summary>
    /// Item targeted by the upgrade button; it starts as the equipped id but can later point at a
    /// list item or a higher grade.
    /// </summary>
    int _itemId;
    /// <summary>
    /// Scroll view position captured at Init; ListItemIdxReset springs back to it on a tab change.
    /// </summary>
    Vector3 _scrollViewPos;
    ItemParts _selectParts;


    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        // InitValues must run first because every UpdateUi step reads _selectParts and _itemId;
        // the handlers are attached only after the first draw.
        InitValues();
        UpdateUi();
        InitEventHandler();
    }

    /// <summary>
    /// 初期化(値)
    /// </summary>
    void InitValues()
    {
        _selectParts = ClCtrl.Instance.GetItemTap();
        _itemId = ClCtrl.Instance.GetEquipItemId(_selectParts);
        _scrollViewPos = _uiScrollView.transform.localPosition;
    }

    /// <summary>
    /// 初期化(イベントハンドラ)
    /// </summary>
    void InitEventHandler()
    {
        // These events are reached through the class, so they must be removed in OnDestroy or they
        // keep calling this destroyed component.
        LvEventMgr.HandleItemStatusChangeEvent += HandleItemStatusChangeEvent;
        LvEventMgr.HandleCoinChangeEvent += HandleCoinChangeEvent;
        // Paired with UiPopUpActive(false) in OnDestroy.
        ClCtrl.Instance.UiPopUpActive(true);
    }

    /// <summary>
    /// 消滅処理
    /// </summary>
    void OnDestroy()
    {
        LvEventMgr.HandleItemStatusChangeEvent -= HandleItemStatusChangeEvent;
        LvEventMgr.HandleCoinChangeEvent -= HandleCoinChangeEvent;
        ClCtrl.Instance.UiPopUpActive(false);
    }

    /// <summary>
    /// UI更新
    /// </summary>
    void UpdateUi()
    {
        // Full redraw, used by Init, by tab changes and by item status changes.
        UpdateUiOfTap();
        UpdateUiOfTapIndicaor();
        UpdateUiOfEquipItemInfo();
        UpdateUiOfUpgradeBtn();
        UpdateUiOfListItem();
    }

    /// <summary>
    /// UI更新(タップ)
    /// </summary>
    void UpdateUiOfTap()
    {
        for (int i = 0; i < _tapBackSp.Length; i++)
        {
            // Tab i is highlighted when (ItemParts)i is the selected part.
            _tapBackSp[i].spriteName = (_selectParts == (ItemParts)i) ? SelectCharBackSpName : UnSelectCharBackSpName;
        }
    }

    /// <summary>
    /// UI更新(タップインジケータ)
    /// </summary>
    void UpdateUiOfTapIndicaor()
    {
        foreach (ItemParts parts in Enum.GetValues(typeof(ItemParts)))
        {
            // Hidden first, then shown if any owned item of this part is upgradable and its cost
            // is at most the current coin; the break stops at the first match.
            NGUITools.SetActive(_indicatorSp[(int)parts], false);
            
            List<Item> parstItemList = ClCtrl.Instance.GetItemListByParts(parts);
            for (int i = 0; i < parstItemList.Count; i++)
            {
                if (ClCtrl.Instance.IsPossibleUpgradeItem(parstItemList[i].id))
                {
                    // nextId is read from the cost column, so the comparison is the upgrade cost
                    // against the coin balance.
                    int nextId = DbSingleton<ItemDbMgr>.Instance.GetDbData(parstItemList[i].id).cost;
                    if (nextId <= ClCtrl.Instance.GetCoin())
                    {
                        NGUITools.SetActive(_indicatorSp[(int)parts], true);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// UI更新(装着アイテム情報)
    /// </summary>
    void UpdateUiOfEquipItemInfo()
    {
        int equipId = ClCtrl.Instance.GetEquipItemId(_selectParts);
        // An equipped id of zero or less means nothing is equipped for the part, and the no-item
        // message replaces the enhance panel.
        if (equipId > 0)
        {
            ItemDbData itemDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(equipId);
            // A nextGradeId of zero or less marks the top grade, which shows the max-grade caption
            // instead of the numeric grade.
            string grade = (itemDbData.nextGradeId <= 0) ? CapDbMgr.GetCap("max_grade") : CapDbMgr.GetCap("value_grade", itemDbData.grade);

            // パーツ別の装着アイテム情報表示(装着アイテム表示枠切り替え)
            if (_selectParts == ItemParts.Heart)
            {
                // Heart scale grows with grade: grade 20 gives 0.5 + 20/200 = 0.6, and grade 100
                // gives 1.0.
                float scale = 0.5f + (itemDbData.grade / 200f);
                // Chooses the Spine animation name: green for a zero or positive value, red for a
                // negative one.
                string skill = (itemDbData.value >= 0) ? "green" : "red";
                string title = (itemDbData.nextGradeId <= 0)
                                ? CapDbMgr.GetCap("item_grade_name", grade, CapDbMgr.GetCap(itemDbData.nameCapId))
                                : CapDbMgr.GetCap("enhance_item_title", CapDbMgr.GetCap(itemDbData.nameCapId), itemDbData.grade);

                _itemInfo._nameLb.text = title;
                _itemInfo._descLb.text = CapDbMgr.GetCap("enhance_desc_heart", itemDbData.value);
                _itemInfo._heartLb.text = CapDbMgr.GetCap("value_percent", itemDbData.value);
                _itemInfo._itemBackSp.spriteName = "iconslot00";
                _itemInfo._itemSp.spriteName = itemDbData.spName;

                _itemInfo._heartAnim.gameObject.transform.localScale = new Vector3(scale, scale, scale);
                _itemInfo._heartAnim.AnimationState.SetAnimation(0, skill, true);
            }
            else
            {
                _itemInfo._nameLb.text = CapDbMgr.GetCap("item_grade_name", grade, CapDbMgr.GetCap(itemDbData.nameCapId));
                _itemInfo._descLb.text = CapDbMgr.GetCap("item_desc_value", ViewFunc.GetItemDesc(_selectParts), itemDbData.value);
                _itemInfo._itemBackSp.spriteName = "iconslot02";
                _itemInfo._itemSp.spriteName = itemDbData.spName;
                NGUITools.SetActive(_itemInfo._heartGo, false);
            }
            NGUITools.SetActive(_itemInfo._heartGo, _selectParts == ItemParts.Heart ? true : false);

            NGUITools.SetActive(_noneMsgGo, false);
            NGUITools.SetActive(_enhanceGo, true);
        }
        else
        {
            NGUITools.SetActive(_noneMsgGo, true);
            NGUITools.SetActive(_enhanceGo, false);
        }
    }

    /// <summary>
    /// UI更新(強化ボタン)
    /// </summary>
    void UpdateUiOfUpgradeBtn()
    {
        // When _itemId is zero or less nothing is updated, so the labels and button keep their
        // previous state.
        if (_itemId > 0)
        {
            ItemDbData itemDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(_itemId);
            bool isUpgrade = ClCtrl.Instance.IsPossibleUpgradeItem(_itemId);
            // Upgrade is offered only when ClCtrl allows it and the coins cover the cost; for
            // example, cost 500 with 499 coins disables the button.
            isUpgrade = (isUpgrade && ClCtrl.Instance.GetCoin() >= itemDbData.cost) ? true : false;
            _itemInfo._upgradeWidget.Change(isUpgrade);

            if (_selectParts == ItemParts.Heart)
            {
                if (itemDbData.nextGradeId > 0)
                {
                    // Heart shows the gain in value to the next grade: value 10 going to 15 gives
                    // upValue 5, shown through value_percent.
                    int nextValue = DbSingleton<ItemDbMgr>.Instance.GetDbData(itemDbData.nextGradeId).value;
                    int upValue = nextValue - itemDbData.value;
                    _itemInfo._upgradeDescLb.text = CapDbMgr.GetCap("value_name_plus", CapDbMgr.GetCap("value_percent", upValue));
                    // The format ##,##0 groups thousands and keeps at least one digit, so 12345
                    // becomes 12,345 and 0 stays 0.
                    _itemInfo._upgradeCostLb.text = string.Format("{0:##,##0}", itemDbData.cost);
                   
                }
                else
                {
                    // At the top grade the cost label is fixed at 0.
                    _itemInfo._upgradeDescLb.text = CapDbMgr.GetCap("enhance_max_level");
                    _itemInfo._upgradeCostLb.text = "0";
                }

                NGUITools.SetActive(_itemInfo._heartGo, true);
            }
            else
            {
                if (itemDbData.nextGradeId > 0)
                {
                    // Other parts show the next grade number instead of a value gain.
                    int nextGrade = DbSingleton<ItemDbMgr>.Instance.GetDbData(itemDbData.nextGradeId).grade;
                    _itemInfo._upgradeDescLb.text = CapDbMgr.GetCap("item_upgrade_desc", nextGrade);
                    _itemInfo._upgradeCostLb.text = string.Format("{0:##,##0}", itemDbData.cost);
                }
                else
                {
                    _itemInfo._upgradeDescLb.text = CapDbMgr.GetCap("enhance_max_level");
                    _itemInfo._upgradeCostLb.text = "0";
                }

                NGUITools.SetActive(_itemInfo._heartGo, false);
            }
        }
    }

    /// <summary>
    /// UI更新(リストアイテム)
    /// </summary>
    void UpdateUiOfListItem()
    {
        // 心臓のリストアイテムを非アクティブ化
        if (_selectParts == ItemParts.Heart)
        {
            for (int i = 0; i < _itemList.Count; i++)
            {
                // Heart has no grid, so every existing row is hidden.
                NGUITools.SetActive(_itemList[i].gameObject, false);
            }
        }
        // 心臓以外のリストアイテムを表示
        else
        {
            int itemCnt = 0;
            int idx = 0;
            // viewCnt sets five slots per row; the padding loops below use the literal 5, so both
            // must change together.
            int viewCnt = 5;    // 1行に表示するアイテム数
            int invenSize = ClCtrl.Instance.GetInvenSize(_selectParts);
            // Integer division gives the number of full rows the inventory size allows: size 12
            // gives 2 rows, and the other 2 slots are not counted.
            int listCount = (int)(invenSize / viewCnt);
            List<int> idList = new List<int>();

            // 所持アイテムでリストアイテムを表示
            List<Item> itemList = ClCtrl.Instance.GetItemListByParts(_selectParts);
            for (int i = 0; i < itemList.Count; i++)
            {
                // Each owned copy takes one slot, so an item with count 3 adds its id three times;
                // every fifth slot emits a row and starts a new one.
                for (int j = 0; j < itemList[i].count; j++)
                {
                    idList.Add(itemList[i].id);
                    itemCnt++;

                    if (itemCnt == viewCnt)
                    {
                        ActivateListItem(idList, idx, listCount);
                        idx++;
                        itemCnt = 0;
                        idList.Clear();
                    }
                }
            }

            // 所持する最後のアイテム以外で、表示数に満たないリストアイテムを表示
            if (idList.Count > 0)
            {
                // 所持する最後のアイテムがリストの最大アイテム数と一致する場合は、空のリストアイテムの表示をスキップ
                bool isHeavyItem = (idx >= listCount) ? true : false;
                // Leftover ids form a last row. Inside listCount it is padded with -1 up to five;
                // otherwise it is sent with only the owned ids. Example: size 12 with counts 3 and
                // 4 gives 7 slots, so row 0 is full and row 1 holds 2 ids plus three -1.
                if (!isHeavyItem)
                {
                    for (int i = idList.Count; i < 5; i++)
                    {
                        idList.Add(-1);
                    }
                }
                ActivateListItem(idList, idx, listCount);
                idList.Clear();
                idx++;
            }

            // インベントリイテムの最後に、空のリストアイテムを表示
            for (int i = idx; i < listCount; i++)
            {
                // Rows between the owned items and listCount hold only -1; with size 20 and 7
                // owned slots, rows 2 and 3 are all empty.
                for (int j = 0; j < 5; j++)
                {
                    idList.Add(-1);
                }
                ActivateListItem(idList, idx, listCount);
                idList.Clear();
                idx++;
            }

            // インベントリの最大拡張数まで拡張されていない場合、拡張用リストアイテムを表示
            int invenSizeIdx = SettingMgr.Instance._settingData._dataInfo._invenSizeLvId;
            int invenSizeLvIdx = ClCtrl.Instance.GetInvenSizeLv(_selectParts);
            // One more row is added with an empty id list and idx at or above listCount, which
            // ActivateListItem turns into the inventory-expand row.
            if (!DbSingleton<LevelDbMgr>.Instance.IsMaxLv(invenSizeIdx, invenSizeLvIdx))
            {
                idList.Clear();
                ActivateListItem(idList, idx, listCount);
                idx++;
            }

            // 未使用リストアイテムを非アクティブ化
            for (int i = idx; i < _itemList.Count; i++)
            {
                // Rows left over from a longer earlier grid, such as another part's, are hidden
                // rather than destroyed.
                NGUITools.SetActive(_itemList[i].gameObject, false);
            }
        }
    }

    /// <summary>
    /// リストアイテムを表示する
    /// </summary>
    void ActivateListItem(List<int> itemList, int nowIdx, int listCount)
    {
        // Rows at or beyond listCount are flagged as size-up rows; with listCount 2, the row at
        // index 2 gets true.
        bool isInvenSizeUp = (nowIdx < listCount) ? false : true;

        // Callers pass indexes in order from 0, so when the pool is short nowIdx equals
        // _itemList.Count and the new row lands at nowIdx.
        if (_itemList.Count <= nowIdx)
        {
            GameObject go = PrefabFunc.InstantiatePrefab(UiId.EnhancePvPListItemUi, _listRootGo);
            var listItem = go.GetComponent<EnhancePvPListItemUiCtrl>();
            listItem.Activate(new EnhancePvPListItemUiData(_selectParts, itemList, isInvenSizeUp, InvenSizeUpCallBack, ItemUpgradeCallBack));
            _itemList.Add(listItem);
        }
        else
        {
            _itemList[nowIdx].Activate(new EnhancePvPListItemUiData(_selectParts, itemList, isInvenSizeUp, InvenSizeUpCallBack, ItemUpgradeCallBack));
        }
        // Rows stack 140 units apart going down, so row 3 sits at y = -420.
        _itemList[nowIdx].transform.localPosition = new Vector3(0f, -140f * nowIdx);
        NGUITools.SetActive(_itemList[nowIdx].gameObject, true);
    }

    /// <summary>
    /// リストアイテムの表示順をリセット
    /// </summary>
    void ListItemIdxReset()
    {
        if (_uiScrollView.GetComponent<SpringPanel>() == null)
        {
            _uiScrollView.gameObject.AddComponent<SpringPanel>();
        }
        GameObject go = _uiScrollView.GetComponent<SpringPanel>().gameObject;
        if (go != null)
        {
            // Springs the scroll view back to the position saved in InitValues with strength 8, so
            // a new tab starts from that position.
            SpringPanel.Begin(go, _scrollViewPos, 8f);
        }
    }

    /// <summary>
    /// Tapボタン押下
    /// </summary>
    public void OnClickTap(UISprite backSp)
    {
        // Falls back to Gloves when the sprite is not one of the tabs.
        ItemParts parts = GetSelectItemPartsByBackSp(backSp);
        // Tapping the current tab does nothing. Otherwise the equipped item of the new part
        // becomes the target, the choice is stored in ClCtrl, and the whole screen redraws.
        if (_selectParts != parts)
        {
            _selectParts = parts;
            _itemId = ClCtrl.Instance.GetEquipItemId(_selectParts);
            ClCtrl.Instance.SetItemTap(_selectParts);
            UpdateUi();
            ListItemIdxReset();
        }
    }

    /// <summary>
    /// 強化ボタン押下
    /// </summary>
    public void OnClickUpgrade()
    {
        if (_itemId < 0)
        {
            return;
        }

        // The button effect plays before the coin check, so it also appears when the toast reports
        // too few coins.
        FrameAnim effect = GetEffect();
        effect.Init(Vector3.zero);
        ItemDbData itemDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(_itemId);
        if (itemDbData.cost > ClCtrl.Instance.GetCoin())
        {
            PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("not_enough_coin"), ToastStatus.Negative);
        }
        else
        {
            PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("item_upgrade_msg"), ToastStatus.Positive);
            SoundMgr.Instance.PlaySound("Enhance");
            ClCtrl.Instance.UpgradeItem(_itemId);
            LvEventMgr.SendMissionStatusChangeEvent(null);
        }
    }

    /// <summary>
    /// アイテムステータスが変化した際のイベントハンドラ
    /// </summary>
    public void HandleItemStatusChangeEvent(EventArgs eventArgs)
    {
        // Heart always retargets to its equipped item.
        if (_selectParts == ItemParts.Heart)
        {
            _itemId = ClCtrl.Instance.GetEquipItemId(_selectParts);
        }
        else if (!ClCtrl.Instance.IsPossibleUpgradeItem(_itemId))
        {
            // When the target can no longer be upgraded, this walks up its nextGradeId chain for
            // at most 10 steps and stops at the first grade that is upgradable or equipped.
            // Example: 101 to 102 (neither) to 103 (upgradable) sets _itemId to 103; if nothing
            // matches, _itemId stays.
            int loopCnt = 10;
            int checkId = _itemId;
            for (int i = 0; i < loopCnt; i++)
            {
                // A negative id ends the walk.
                if (checkId < 0)
                {
                    break;
                }

                ItemDbData itemDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(checkId);
                int nextIdx = itemDbData.nextGradeId;
                // A nextGradeId of zero or less marks the top grade and stops the walk.
                if (nextIdx <= 0)
                {
                    break;
                }

                if (ClCtrl.Instance.IsPossibleUpgradeItem(nextIdx) ||
                    nextIdx == ClCtrl.Instance.GetEquipItemId(_selectParts))
                {
                    _itemId = nextIdx;
                    break;
                }
                checkId = nextIdx;
            }
        }
        UpdateUi();
    }

    /// <summary>
    /// コインが変化した際のイベントハンドラ
    /// </summary>
    public void HandleCoinChangeEvent(EventArgs eventArgs)
    {
        // Coins affect only the tab indicators and the upgrade button, so the panel and grid are
        // left alone.
        UpdateUiOfTapIndicaor();
        UpdateUiOfUpgradeBtn();
    }

    /// <summary>
    /// インベントリ拡張コールバック
    /// </summary>
    public void InvenSizeUpCallBack()
    {
        // Only the grid depends on inventory size, so only the grid is rebuilt.
        ClCtrl.Instance.InvenSizeLvUp(_selectParts);
        UpdateUiOfListItem();
    }

    /// <summary>
    /// アイテムアップグレードコールバック
    /// </summary>
    public void ItemUpgradeCallBack(int itemId)
    {
        // A list row picks a new target; the panel and button redraw and the grid is kept.
        _itemId = itemId;
        UpdateUiOfEquipItemInfo();
        UpdateUiOfUpgradeBtn();
    }

    /// <summary>
    /// 選択パーツ取得
    /// </summary>
    ItemParts GetSelectItemPartsByBackSp(UISprite backSp)
    {
        ItemParts partsId = ItemParts.Gloves;

        for (int i = 0; i < _tapBackSp.Length; i++)
        {
            if (_tapBackSp[i] == backSp)
            {
                partsId = (ItemParts)i;
                break;
            }
        }

        return partsId;
    }


    /// <summary>
    /// エフェクト取得
    /// </summary>
    FrameAnim GetEffect()
    {
        // Reuses the first inactive effect and instantiates a new one under _effectRoot only when
        // all are busy, so the pool grows to the number of overlapping effects.
        for (int i = 0; i < _effectList.Count; i++)
        {
            if (!_effectList[i].IsActive())
            {
                return _effectList[i];
            }
        }
        GameObject go = PrefabFunc.InstantiatePrefab(SfxId.BtnEffect, _effectRoot);
        FrameAnim effect = go.GetComponent<FrameAnim>();
        _effectList.Add(effect);
        return effect;
    }
}
