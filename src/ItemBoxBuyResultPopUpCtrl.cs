/*
 * Shows the items that came out of an item box, given as a list of item ids. A list of more than
 * one item first reveals each item in turn, 0.6 seconds apiece, on the Spine animation and the
 * effect panel, and only then lays out the summary. A single item goes straight to the summary.
 * UpdateResultUi hides every panel and shows one layout chosen by the item count, and
 * OnClickMoveEnhanceUi sends the enhance screen event and closes.
 */
using System.Collections.Generic;
using Spine.Unity;
using Spine;

using UnityEngine;
using System.Collections;

/// <summary>
/// Widgets for a panel that shows one item's icon and name.
/// </summary>
[System.Serializable]
public class ItemBoxBuyResultSingle
{
    public GameObject _rootGo;
    public UISprite _iconSp;
    public UILabel _nameLb;
}

/// <summary>
/// Widgets for a panel that shows many item icons with one message line.
/// </summary>
[System.Serializable]
public class ItemBoxBuyResultMulti
{
    public GameObject _rootGo;
    public UISprite[] _iconSp;
    public UILabel _msgLb;
}

public class ItemBoxBuyResultPopUpCtrl : PopUpCtrl
{
    public ItemBoxBuyResultSingle _effectUi;
    public ItemBoxBuyResultSingle _singleUi;
    public ItemBoxBuyResultMulti _multiUi;
    public ItemBoxBuyResultMulti _multiFixUi;
    public SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Cached from skeletonAnimation by InitValues, which Activate calls before any reveal starts.
    /// </summary>
    Spine.AnimationState spineAnimationState;

    ItemBoxBuyResultPopUpData _popUpData;

    public override void Activate(PopUpData popUpData)
    {
        _popUpData = popUpData as ItemBoxBuyResultPopUpData;

        InitValues();

        // Example: ten items take ten reveal steps, about 6 seconds, before the summary appears.
        if (_popUpData._itemList.Count > 1)
        {
            StartCoroutine(ShowEffect());
        }
        else
        {
            SoundMgr.Instance.PlaySound("ItemTake");
            UpdateResultUi();
        }
    }

    void InitValues()
    {
        spineAnimationState = skeletonAnimation.AnimationState;
    }

    IEnumerator ShowEffect()
    {
        for (int i = 0; i < _popUpData._itemList.Count; ++i)
        {
            ItemDbData data = DbSingleton<ItemDbMgr>.Instance.GetDbData(_popUpData._itemList[i]);
            _effectUi._iconSp.spriteName = data.spName;
            _effectUi._nameLb.text = CapDbMgr.GetCap(data.nameCapId);

            // SpineObject Update
            SoundMgr.Instance.PlaySound("ItemTake");
            // Setting the non-looping animation on track 0 again replays it for each item.
            spineAnimationState.SetAnimation(trackIndex: 0,
                                             animationName: "effect_itemBox2",
                                             loop: false);
            NGUITools.SetActive(_effectUi._rootGo, true);

            yield return new WaitForSeconds(0.6f);
        }

        UpdateResultUi();
    }

    void UpdateResultUi()
    {
        NGUITools.SetActive(_effectUi._rootGo, false);
        NGUITools.SetActive(_singleUi._rootGo, false);
        NGUITools.SetActive(_multiUi._rootGo, false);
        NGUITools.SetActive(_multiFixUi._rootGo, false);

        // Exactly 1 item uses the single panel, exactly 10 the _multiUi grid, and any other count
        // _multiFixUi. The chosen panel's icon array must hold at least as many sprites as there
        // are items.
        if (_popUpData._itemList.Count == 1)
        {
            ItemDbData data = DbSingleton<ItemDbMgr>.Instance.GetDbData(_popUpData._itemList[0]);
            _singleUi._iconSp.spriteName = data.spName;
            _singleUi._nameLb.text = CapDbMgr.GetCap(data.nameCapId);

            NGUITools.SetActive(_singleUi._rootGo, true);
        }
        else if (_popUpData._itemList.Count == 10)
        {
            for (int i = 0, maxCount = _popUpData._itemList.Count; i < maxCount; ++i)
            {
                ItemDbData data = DbSingleton<ItemDbMgr>.Instance.GetDbData(_popUpData._itemList[i]);
                _multiUi._iconSp[i].spriteName = data.spName;
            }
            _multiUi._msgLb.text = CapDbMgr.GetCap("item_box_result_msg", _popUpData._itemList.Count);
            
            NGUITools.SetActive(_multiUi._rootGo, true);
        }
        else
        {
            for (int i = 0, maxCount = _popUpData._itemList.Count; i < maxCount; ++i)
            {
                ItemDbData data = DbSingleton<ItemDbMgr>.Instance.GetDbData(_popUpData._itemList[i]);
                _multiFixUi._iconSp[i].spriteName = data.spName;
            }
            _multiFixUi._msgLb.text = CapDbMgr.GetCap("item_box_result_msg", _popUpData._itemList.Count);
            
            NGUITools.SetActive(_multiFixUi._rootGo, true);
        }
    }

    // Btn
    public void OnClickMoveEnhanceUi()
    {
        LvEventMgr.SendMoveEnhanceUiEvent();
        OnClickExitBase();
    }
}
