/*
 * Shows the character album: a strip of character selector buttons and a detail panel for the
 * chosen character. The panel has texts, a preview model, skin buttons and a buy or change-skin
 * button. Taps on the selector, skin, buy and equip buttons update _selectCharId or
 * _charUi._skinSelectIdx and then redraw. A character change runs UpdateUiOfBase and then
 * UpdateUiOfSkin. A skin change runs only UpdateUiOfSkin. Purchases go through popups whose
 * callbacks redraw the whole panel, and equipping also rebuilds the selector thumbnails.
 */
using System;
using UnityEngine;

/// <summary>
/// Groups the inspector-assigned widgets of the detail panel; the two NonSerialized fields are
/// runtime state rebuilt on each character change.
/// </summary>
[Serializable]
public class AlbumCharView
{
    public GameObject _meshRootGo;
    /// <summary>
    /// Skin button back sprites; the position in this array is the skin index that gets cast to
    /// CharSkin, and GetCharBuySkinIdx maps a tapped sprite back to it.
    /// </summary>
    public UISprite[] _skinSelectBackSp;
    /// <summary>
    /// Lock overlays, all shown together while the selected character is not owned.
    /// </summary>
    public GameObject[] _skinLockGo;
    public UILabel _nickNameLb;
    public UILabel _nameLb;
    public UILabel _descLb;
    public UILabel _actSkillNameLb;
    public UILabel _actSkillDescLb;
    public GameObject _skinChangeBtn;
    public WidgetSupport _skinChangeBtnWidget;
    public GameObject _buyBtn;
    public UILabel _buyCashLb;
    public WidgetSupport _buyBtnWidget;

    [NonSerialized]
    public CharUiCtrl _charUiCtrl = null;
    [NonSerialized]
    public int _skinSelectIdx;
}

public class AlbumCharUiCtrl : UiCtrl
{
    public EnhanceCharSelect[] _selectUi;
    public WidgetSupport _selectTapWidget;
    public AlbumCharView _charUi;

    /// <summary>
    /// Id of the character shown; starts at 1000, and the selector highlight only applies if some
    /// _selectUi entry carries that id.
    /// </summary>
    private int _selectCharId = 1000;

    public override void Init()
    {
        InitSelectCharUi();
        UpdateUiOfChar();
    }

    /// <summary>
    /// Restyles every selector button: the selected id gets the 01 sprite and the rest the 00
    /// sprite, and each icon shows the equipped skin of an owned character or the Base skin
    /// otherwise.
    /// </summary>
    void InitSelectCharUi()
    {
        for (int i = 0; i < _selectUi.Length; ++i)
        {
            bool isSelect = (_selectUi[i]._id == _selectCharId);
            string spName = !isSelect ? "popup_Btn_2nd00" : "popup_Btn_2nd01";
            _selectUi[i]._backSp.spriteName = spName;

            CharSkin skin = ClCtrl.Instance.IsExistChar(_selectUi[i]._id) ? (CharSkin)ClCtrl.Instance.GetCharacter(_selectUi[i]._id).equipSkin : CharSkin.Base;
            _selectUi[i]._iconSp.spriteName = ViewFunc.GetCharThumbSpName(_selectUi[i]._id, skin, true);
            _selectUi[i]._iconSp.MakePixelPerfect();
            
            NGUITools.SetActive(_selectUi[i]._indicatorGo, false);
        }

        // The selector row is enabled only once the CharSelectTap tutorial menu is active.
        bool open = ClCtrl.Instance.IsActiveMenu(TutorialActiveType.CharSelectTap);
        _selectTapWidget.Change(open);
    }

    public void OnClickCharSelect(UISprite selectSp)
    {
        int selectId = GetSelectUiId(selectSp);
        UpdateUiOfSelectChar(selectId);
    }

    public void OnClickCharSkinSelect(UISprite selectSp)
    {
        int buySkinIdx = GetCharBuySkinIdx(selectSp);

        // Tapping the skin already previewed does nothing; otherwise only the skin part is
        // redrawn, so model and texts stay.
        if (_charUi._skinSelectIdx != buySkinIdx)
        {
            _charUi._skinSelectIdx = buySkinIdx;
            UpdateUiOfSkin();
        }
    }

    public void OnClickCharBuy()
    {
        // The button effect plays under the buy button whether or not the purchase goes ahead.
        var effect = PrefabFunc.InstantiatePrefab(SfxId.BtnEffect, _charUi._buyBtn).GetComponent<FrameAnim>();
        effect.Init(Vector3.zero);

        // Same cost that UpdateUiOfSkin shows on the buy label for the previewed index.
        int skinCost = DbSingleton<CharDbMgr>.Instance.GetSkinCost(_selectCharId, (CharSkin)_charUi._skinSelectIdx);

        if (ClCtrl.Instance.GetCash() >= skinCost)
        {
            // Index 0 buys the character itself; any other index buys that skin. Both callbacks
            // redraw the full panel so ownership, skin index and buttons follow the purchase.
            if (_charUi._skinSelectIdx == 0)
            {
                PopUpMgr.Instance.SendToPopUp(PopUpId.CharBuyPopUp, new CharBuyPopUpData(_selectCharId, () =>
                 {
                     UpdateUiOfChar();
                 }));
            }
            else
            {
                PopUpMgr.Instance.SendToPopUp(PopUpId.CharSkinBuyPopUp, new CharSkinBuyPopUpData(_selectCharId, (CharSkin)_charUi._skinSelectIdx, () =>
                {
                    UpdateUiOfChar();
                }));
            }
        }
        else
        {
            // Not enough cash only shows a negative toast; no popup opens.
            var cap = CapDbMgr.GetCap("not_enough_cash");
            PopUpMgr.Instance.SendToastMsg(cap, ToastStatus.Negative);
        }
    }

    public void OnClickEquipSkin()
    {
        ClCtrl.Instance.EquipSkin(_selectCharId, (CharSkin)_charUi._skinSelectIdx);
        // After equipping, the change button is disabled because the previewed skin is now
        // equipped, and the selector thumbnails are rebuilt to show the new skin.
        UpdateUiOfSkin();
        InitSelectCharUi();
    }

    void UpdateUiOfSelectChar(int newSelectId)
    {
        // Reselecting the same character is ignored, so the model is not instantiated again.
        if (_selectCharId != newSelectId)
        {
            // Only the old and new buttons are restyled instead of looping over all of them.
            GetSelectUi(_selectCharId)._backSp.spriteName = "popup_Btn_2nd00";
            GetSelectUi(newSelectId)._backSp.spriteName = "popup_Btn_2nd01";
            _selectCharId = newSelectId;

            UpdateUiOfChar();
        }
    }

    void UpdateUiOfChar()
    {
        // Order matters: UpdateUiOfBase creates _charUi._charUiCtrl and resets _skinSelectIdx, and
        // UpdateUiOfSkin reads both.
        UpdateUiOfBase();
        UpdateUiOfSkin();
    }

    void UpdateUiOfBase()
    {
        CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(_selectCharId);
        ActSkillDbData actSkillDbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(charDbData.actSkillId);
        // Thousands separators, e.g. 1234567 becomes "1,234,567" and 0 becomes "0"; UpdateUiOfSkin
        // later overwrites this label with the skin cost.
        string cashStr = string.Format("{0:##,##0}", charDbData.buyCost);

        _charUi._nickNameLb.text = CapDbMgr.GetCap(charDbData.nickNameCapId);
        _charUi._nameLb.text = CapDbMgr.GetCap(charDbData.nameCapId);
        _charUi._descLb.text = CapDbMgr.GetCap(charDbData.descCapId);
        _charUi._actSkillNameLb.text = CapDbMgr.GetCap(actSkillDbData.nameCapId);
        _charUi._actSkillDescLb.text = CapDbMgr.GetCap(actSkillDbData.descCapId);
        _charUi._buyCashLb.text = cashStr;

        // The prefab is instantiated under the mesh root and its CharCtrl is removed. A CharUiCtrl
        // is then attached in its place. The previous preview object is destroyed, so only one
        // model remains.
        GameObject go = PrefabFunc.InstantiatePrefab(charDbData.path, _charUi._meshRootGo);
        CharCtrl charCtrl = go.GetComponent<CharCtrl>();
        if (charCtrl != null)
        {
            GameObject.Destroy(charCtrl);
        }
        if(_charUi._charUiCtrl != null)
        {
            GameObject.Destroy(_charUi._charUiCtrl.gameObject);
        }
        _charUi._charUiCtrl = go.AddComponent<CharUiCtrl>();
        _charUi._charUiCtrl.Init();
        // The model is drawn at sorting order 100 and plays the attack animation.
        _charUi._charUiCtrl.SetSortingOrder(100);
        _charUi._charUiCtrl.SetAnim(CharUiAnim.Atk);

        // The preview starts at the equipped skin for an owned character, else Base.
        if (ClCtrl.Instance.IsExistChar(_selectCharId))
        {
            Character character = ClCtrl.Instance.GetCharacter(_selectCharId);
            _charUi._skinSelectIdx = character.equipSkin;
        }
        else
        {
            _charUi._skinSelectIdx = (int)CharSkin.Base;
        }
    }

    /// <summary>
    /// Applies _skinSelectIdx to the model and picks the action button. Owned character with owned
    /// skin: change button, enabled unless that skin is equipped. Owned character without the skin:
    /// buy button, enabled when cash covers the cost. Character not owned: buy button, enabled only
    /// for index 0 with enough cash.
    /// </summary>
    void UpdateUiOfSkin()
    {
        int cost = DbSingleton<CharDbMgr>.Instance.GetSkinCost(_selectCharId, (CharSkin)_charUi._skinSelectIdx);
        bool isExist = ClCtrl.Instance.IsExistChar(_selectCharId);
        bool costState = (ClCtrl.Instance.GetCash() >= cost);

        _charUi._charUiCtrl.SkinChange(_charUi._skinSelectIdx);
        _charUi._buyCashLb.text = string.Format("{0:##,##0}", cost);
        
        if (isExist)
        {
            Character character = ClCtrl.Instance.GetCharacter(_selectCharId);
            bool hasSkin = character.HasSkin(_charUi._skinSelectIdx);
            bool equipSkin = (character.equipSkin == _charUi._skinSelectIdx);

            if (hasSkin)
            {
                _charUi._skinChangeBtnWidget.Change(!equipSkin);
                NGUITools.SetActive(_charUi._buyBtn, false);
                NGUITools.SetActive(_charUi._skinChangeBtn, true);
            }
            else
            {
                _charUi._buyBtnWidget.Change(costState);
                NGUITools.SetActive(_charUi._buyBtn, true);
                NGUITools.SetActive(_charUi._skinChangeBtn, false);
            }
        }
        else
        {
            bool buyState = _charUi._skinSelectIdx == 0 && costState;
            _charUi._buyBtnWidget.Change(buyState);
            NGUITools.SetActive(_charUi._buyBtn, true);
            NGUITools.SetActive(_charUi._skinChangeBtn, false);
        }

        // Highlights the previewed skin; e.g. with index 2 the third sprite gets 3rd01 and the
        // others 3rd00.
        for (int i = 0; i < _charUi._skinSelectBackSp.Length; ++i)
        {
            string spName = i != _charUi._skinSelectIdx ? "popup_Btn_3rd00" : "popup_Btn_3rd01";
            _charUi._skinSelectBackSp[i].spriteName = spName;
        }
        // Every lock overlay follows character ownership, not per-skin ownership.
        for (int i = 0; i < _charUi._skinLockGo.Length; ++i)
        {
            NGUITools.SetActive(_charUi._skinLockGo[i], !isExist);
        }
    }

    /// <summary>
    /// Linear search by id; logs and returns null when no button has that id.
    /// </summary>
    EnhanceCharSelect GetSelectUi(int id)
    {
        for(int i = 0; i < _selectUi.Length; ++i)
        {
            if(_selectUi[i]._id == id)
            {
                return _selectUi[i];
            }
        }
        Debug.Log("Enhance Select Ui Not Find : " + id);
        return null;
    }

    /// <summary>
    /// Maps a tapped back sprite to its character id, or 0 with a log when not found.
    /// </summary>
    int GetSelectUiId(UISprite backSp)
    {
        for(int i = 0; i < _selectUi.Length; ++i)
        {
            if(_selectUi[i]._backSp == backSp)
            {
                return _selectUi[i]._id;
            }
        }
        Debug.Log("Enhance Select Ui Not Find : " + backSp.name);
        return 0;
    }

    /// <summary>
    /// Returns the tapped skin button's array position, falling back to 0 with a log.
    /// </summary>
    int GetCharBuySkinIdx(UISprite backSp)
    {
        for (int i = 0; i < _charUi._skinSelectBackSp.Length; ++i)
        {
            if (_charUi._skinSelectBackSp[i] == backSp)
            {
                return i;
            }
        }
        Debug.Log("Char Buy Skin Idx Not Find : " + backSp.name);
        return 0;
    }
}
