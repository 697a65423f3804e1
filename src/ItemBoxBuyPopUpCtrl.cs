/*
 * Shows an item box from a ShopDbData row and lets the player buy it once. OnClickBuy plays a
 * button effect, then either shows a cash shortage toast or sets _isBuy and starts CloseDelay.
 * CloseDelay plays the box opening animation and sound, waits 0.66 seconds, runs the caller's
 * callback and destroys the popup. The cash check is all this class does with money; the purchase
 * itself is left to the callback.
 */
using Spine.Unity;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemBoxBuyPopUpCtrl : PopUpCtrl
{
    public GameObject _effectRoot;
    public UISprite _iconSp;
    public UILabel _nameLb;
    public UILabel _descLb;
    public UILabel _costLb;

    ItemBoxBuyPopUpData _popUpData;
    /// <summary>
    /// Set once cash suffices and never cleared, so further clicks during the delay return early.
    /// </summary>
    bool _isBuy;

    public override void Activate(PopUpData popUpData)
    {
        _popUpData = popUpData as ItemBoxBuyPopUpData;
        UpdateUi();
    }

    void UpdateUi()
    {
        // UI 세팅
        _iconSp.spriteName = _popUpData._shopDbData.spName;
        _iconSp.MakePixelPerfect();
        _nameLb.text = CapDbMgr.GetCap(_popUpData._shopDbData.nameCapId);
        _descLb.text = CapDbMgr.GetCap(_popUpData._shopDbData.descCapId);
        _costLb.text = string.Format("{0:##,##0}", _popUpData._shopDbData.cost);
    }

    // Btn
    public void OnClickClose()
    {
        PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("cancel_buy"), ToastStatus.Negative);

        Destroy(gameObject);
    }

    public void OnClickBuy()
    {
        // A click while the bought box opens buys nothing more.
        if (_isBuy)
        {
            return;
        }

        FrameAnim btnEffect = PrefabFunc.InstantiatePrefab(SfxId.BtnEffect, _effectRoot)
                                        .GetComponent<FrameAnim>();
        // The effect plays on every click that gets past the guard, including ones rejected for
        // lack of cash.
        btnEffect.Init(Vector3.zero);
        
        if (ClCtrl.Instance.GetCash() >= _popUpData._shopDbData.cost)
        {
            _isBuy = true;
            StartCoroutine(CloseDelay());
        }
        else
        {
            PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("not_enough_cash"), ToastStatus.Negative);
        }
    }
    
    IEnumerator CloseDelay()
    {
        PrefabFunc.InstantiatePrefab(SpineId.ItemBox, _iconSp.gameObject);
        SoundMgr.Instance.PlaySound("ItemBuy");
        
        yield return new WaitForSeconds(0.66f);
        
        _popUpData._cb();
        Destroy(gameObject);
    }
}
