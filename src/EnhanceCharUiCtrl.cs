/*
 * Drives the character enhance screen: a row of character selectors on top, and below it either a
 * detail view for an owned character (skins, equip, enhance items) or a buy view for one not yet
 * owned. The selection lives in the static _selectCharId, and UpdateUiOfChar uses ClCtrl's
 * ownership check to choose which view to fill and show. Character and skin purchases go through
 * popups whose callbacks re-run the matching refresh methods. Coin-change events refresh the
 * upgrade indicators, and Init subscribes and raises the popup-active flag while OnDestroy undoes
 * both.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnhanceCharUiCtrl : EnhanceSubUiCtrl
{
	public EnhanceCharSelect[] _selectUi;
	public WidgetSupport _selectTapWidget;
	public EnhanceCharDetailView _charViewUi;
	public EnhanceCharBuyView _charBuyUi;

	/// <summary>
	/// Static, so the selection survives this screen being destroyed and reopened; 1000 is the
	/// selected id until the user picks another.
	/// </summary>
	static int _selectCharId = 1000;

	/// <summary>
	/// InitSelectCharUi hides every indicator, so UpdateUiOfCharIndicator has to run after it or
	/// the indicators would stay hidden.
	/// </summary>
	public override void Init()
	{
		InitSelectCharUi();
		UpdateUiOfChar();
		InitEventHandler();
		UpdateUiOfCharIndicator();
	}

	void InitEventHandler()
	{
		LvEventMgr.HandleCoinChangeEvent += HandleCoinChangeEvent;
		ClCtrl.Instance.UiPopUpActive(true);
	}

	void OnDestroy()
	{
		LvEventMgr.HandleCoinChangeEvent -= HandleCoinChangeEvent;
		ClCtrl.Instance.UiPopUpActive(false);
	}

	public void HandleCoinChangeEvent(System.EventArgs eventArgs)
	{
		UpdateUiOfCharIndicator();
	}

	void InitSelectCharUi()
	{
		for (int i = 0; i < _selectUi.Length; ++i)
		{
			// Only the entry whose id equals _selectCharId gets the selected background; unowned
			// characters show their Base-skin thumbnail and owned ones their equipped skin.
			bool isSelect = _selectUi[i]._id == _selectCharId ? true : false;
			string bgSpName = isSelect ? SelectCharBackSpName : UnSelectCharBackSpName;
			_selectUi[i]._backSp.spriteName = bgSpName;

			CharSkin equipSkin = ClCtrl.Instance.IsExistChar(_selectUi[i]._id) ?
				(CharSkin)ClCtrl.Instance.GetCharacter(_selectUi[i]._id).equipSkin : CharSkin.Base;

			_selectUi[i]._iconSp.spriteName =
				ViewFunc.GetCharThumbSpName(_selectUi[i]._id, equipSkin, true);
			_selectUi[i]._iconSp.MakePixelPerfect();
			NGUITools.SetActive(_selectUi[i]._indicatorGo, false);
		}

		// 튜토리얼 체크
		bool isSelectTapActive = ClCtrl.Instance.IsActiveMenu(TutorialActiveType.CharSelectTap);
		_selectTapWidget.Change(isSelectTapActive);
	}

	public void OnClickCharSelect(UISprite selectSp)
	{
		int newSelectId = GetSelectUiId(selectSp);
		UpdateUiOfSelectChar(newSelectId);
	}

	public void OnClickCharViewSkinSelect(UISprite selectSp)
	{
		int newSkinIdx = GetCharViewSkinIdx(selectSp);

		if (_charViewUi._skinSelectIdx != newSkinIdx)
		{
			_charViewUi._skinSelectIdx = newSkinIdx;
			UpdateUiOfCharViewSkin();
		}
	}

	public void OnClickCharBuySkinSelect(UISprite selectSp)
	{
		int newSkinIdx = GetCharBuySkinIdx(selectSp);

		if (_charBuyUi._skinSelectIdx != newSkinIdx)
		{
			_charBuyUi._skinSelectIdx = newSkinIdx;
			UpdateUiOfCharBuySkin();
		}
	}

	public void OnClickEquipSkin()
	{
		// The skin index is cast straight to CharSkin, so slot i maps to the CharSkin value i;
		// InitSelectCharUi then redraws the selector thumbnail with the new skin.
		ClCtrl.Instance.EquipSkin(_selectCharId, (CharSkin)_charViewUi._skinSelectIdx);
		UpdateUiOfCharViewSkin();
		InitSelectCharUi();
	}

	public void OnClickCharBuy()
	{
		FrameAnim fa = PrefabFunc.InstantiatePrefab(SfxId.BtnEffect, _charBuyUi._effectRoot).GetComponent<FrameAnim>();
		fa.Init(Vector3.zero);

		// The Base skin cost gates opening the popup; its callback rebuilds the view, which
		// switches to the detail view once ClCtrl reports the character as owned.
		int cost = (int)DbSingleton<CharDbMgr>.Instance.GetSkinCost(_selectCharId, CharSkin.Base);

		if (ClCtrl.Instance.GetCash() >= cost)
		{
			CharBuyPopUpData popUpData = new CharBuyPopUpData(_selectCharId
				, () =>
				{
					UpdateUiOfChar();
				});
			PopUpMgr.Instance.SendToPopUp(PopUpId.CharBuyPopUp, popUpData);
		}
		else
		{
			PopUpMgr.Instance.SendToastMsg(
				CapDbMgr.GetCap("not_enough_cash"), ToastStatus.Negative);
		}
	}

	public void OnClickSkinBuy()
	{
		// The selected skin's cost gates the popup; on confirmation the callback refreshes the
		// enhance items, the skin state and the selector thumbnails.
		int cost = (int)DbSingleton<CharDbMgr>.Instance.GetSkinCost(_selectCharId, (CharSkin)_charViewUi._skinSelectIdx);

		if (ClCtrl.Instance.GetCash() >= cost)
		{
			CharSkinBuyPopUpData popUpData = new CharSkinBuyPopUpData(_selectCharId, (CharSkin)_charViewUi._skinSelectIdx
				, () =>
				{
					UpdateUiOfCharViewEnhance();
					UpdateUiOfCharViewSkin();
					InitSelectCharUi();
				});
			PopUpMgr.Instance.SendToPopUp(PopUpId.CharSkinBuyPopUp, popUpData);
		}
		else
		{
			PopUpMgr.Instance.SendToastMsg(
				CapDbMgr.GetCap("not_enough_cash"), ToastStatus.Negative);
		}
	}

	public void OnClickExit()
	{
		// 캐릭터 버튼 체크
		List<TutorialConditionType> triggerList = new List<TutorialConditionType>();
		triggerList.Add(TutorialConditionType.CharBuy);
		// 캐릭터의 각인 체크
		triggerList.Add(TutorialConditionType.CharKPowerLv);
		// 샌드백 체크
		triggerList.Add(TutorialConditionType.SandbagCheck);

		// Tutorial conditions are checked before Destroy; OnDestroy then unsubscribes from coin
		// events and clears the popup-active flag.
		ClCtrl.Instance.CheckTutorial(triggerList);

		Destroy(gameObject);
	}

	void UpdateUiOfSelectChar(int newSelectId)
	{
		// Re-selecting the current character does nothing; otherwise only the old and new
		// backgrounds are swapped instead of re-running InitSelectCharUi.
		if (_selectCharId != newSelectId)
		{
			GetSelectUi(_selectCharId)._backSp.spriteName = UnSelectCharBackSpName;
			GetSelectUi(newSelectId)._backSp.spriteName = SelectCharBackSpName;

			_selectCharId = newSelectId;
			UpdateUiOfChar();
		}
	}

	void UpdateUiOfChar()
	{
		// UpdateUiOfCharView and UpdateUiOfCharBuy must come first in their branches because they
		// create _charUiCtrl and set _skinSelectIdx, which the skin refresh that follows reads.
		if (ClCtrl.Instance.IsExistChar(_selectCharId))
		{
			UpdateUiOfCharView();
			UpdateUiOfCharViewSkin();
			UpdateUiOfCharViewEnhance();

			NGUITools.SetActive(_charBuyUi._rootGo, false);
			NGUITools.SetActive(_charViewUi._rootGo, true);
		}
		else
		{
			UpdateUiOfCharBuy();
			UpdateUiOfCharBuySkin();

			NGUITools.SetActive(_charViewUi._rootGo, false);
			NGUITools.SetActive(_charBuyUi._rootGo, true);
		}
	}

	void UpdateUiOfCharView()
	{
		CharDbData dbData = DbSingleton<CharDbMgr>.Instance.GetDbData(_selectCharId);
		Character character = ClCtrl.Instance.GetCharacter(_selectCharId);


		// A fresh preview model is instantiated on every call, and the one tracked in _charUiCtrl
		// is destroyed so earlier previews do not pile up under _meshRootGo.
		GameObject meshGo = PrefabFunc.InstantiatePrefab(dbData.path, _charViewUi._meshRootGo);

		if(_charViewUi._charUiCtrl != null)
		{
			Destroy(_charViewUi._charUiCtrl.gameObject);
		}
		_charViewUi._charUiCtrl = meshGo.AddComponent<CharUiCtrl>();
		_charViewUi._charUiCtrl.Init();
		_charViewUi._charUiCtrl.SetSortingOrder(10);
		_charViewUi._charUiCtrl.SetAnim(CharUiAnim.Atk);
		_charViewUi._skinSelectIdx = character.equipSkin;
	}

	void UpdateUiOfCharViewEnhance()
	{
		// Items are created once, one per CharEnhanceType value, and reused for every later
		// character; each refresh rebinds them to the current _selectCharId.
		if(_charViewUi._enhanceList == null)
		{
			_charViewUi._enhanceList = new List<EnhanceCharItemUiCtrl>();

			foreach (CharEnhanceType enhanceType in System.Enum.GetValues(typeof(CharEnhanceType)))
			{
				GameObject go = PrefabFunc.InstantiatePrefab(UiId.EnhanceCharItemUi, _charViewUi._listRootGo);
				EnhanceCharItemUiCtrl ctrl = go.GetComponent<EnhanceCharItemUiCtrl>();

				_charViewUi._enhanceList.Add(ctrl);
			}
		}

		for (int i = 0; i < _charViewUi._enhanceList.Count; ++i)
		{
			// The list index is cast back to CharEnhanceType, so item i is bound to the enum value
			// whose underlying number is i.
			EnhanceCharItemUiData itemUiData
				= new EnhanceCharItemUiData(_selectCharId, (CharEnhanceType)i, _charViewUi._uiScrollView);
			_charViewUi._enhanceList[i].Activate(itemUiData);
		}
	}

	void UpdateUiOfCharBuy()
	{
		CharDbData dbData = DbSingleton<CharDbMgr>.Instance.GetDbData(_selectCharId);
		ActSkillDbData actSkill = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(dbData.actSkillId);
		string cashText = string.Format("{0:##,##0}", dbData.buyCost);

		_charBuyUi._nickNameLb.text = CapDbMgr.GetCap(dbData.nickNameCapId);
		_charBuyUi._nameLb.text = CapDbMgr.GetCap(dbData.nameCapId);
		_charBuyUi._descLb.text = CapDbMgr.GetCap(dbData.descCapId);
		_charBuyUi._actSkillNameLb.text = CapDbMgr.GetCap(actSkill.nameCapId);
		_charBuyUi._actSkillDescLb.text = CapDbMgr.GetCap(actSkill.descCapId);
		_charBuyUi._buyCashLb.text = cashText;
		GameObject meshGo = PrefabFunc.InstantiatePrefab(dbData.path, _charBuyUi._meshRootGo);

		// The prefab's CharCtrl is removed and a CharUiCtrl is added in its place to drive the buy
		// preview.
		if (meshGo.gameObject.GetComponent<CharCtrl>() != null)
		{
			Destroy(meshGo.gameObject.GetComponent<CharCtrl>());
		}

		if (_charBuyUi._charUiCtrl != null)
		{
			Destroy(_charBuyUi._charUiCtrl.gameObject);
		}

		_charBuyUi._charUiCtrl = meshGo.AddComponent<CharUiCtrl>();
		_charBuyUi._charUiCtrl.Init();
		_charBuyUi._charUiCtrl.SetSortingOrder(10);
		_charBuyUi._charUiCtrl.SetAnim(CharUiAnim.Atk);
		// The buy view always opens on skin 0, which UpdateUiOfCharBuySkin reads next.
		_charBuyUi._skinSelectIdx = 0;
	}

	void UpdateUiOfCharBuySkin()
	{
		for (int i = 0; i < _charBuyUi._skinSelectBackSp.Length; ++i)
		{
			string bgSpName = (i == _charBuyUi._skinSelectIdx) ?
				SelectSkinBackSpName : UnSelectSkinBackSpName;

			_charBuyUi._skinSelectBackSp[i].spriteName = bgSpName;
		}

		_charBuyUi._charUiCtrl.SkinChange(_charBuyUi._skinSelectIdx);

		// Replaces the buyCost text set in UpdateUiOfCharBuy with the selected skin's cost;
		// "{0:##,##0}" groups thousands, so 1234567 shows as 1,234,567 with a comma separator, and
		// 0 stays 0.
		string costText = string.Format("{0:##,##0}",
			DbSingleton<CharDbMgr>.Instance.GetSkinCost(_selectCharId, (CharSkin)_charBuyUi._skinSelectIdx));

		// Change receives true only while skin 0 is selected.
		bool isBase = (_charBuyUi._skinSelectIdx == 0) ? true : false;

		_charBuyUi._buyCashLb.text = costText;
		_charBuyUi._buyBtnWidget.Change(isBase);
	}

	void UpdateUiOfCharViewSkin()
	{
		CharDbData dbData = DbSingleton<CharDbMgr>.Instance.GetDbData(_selectCharId);
		Character character = ClCtrl.Instance.GetCharacter(_selectCharId);

		for (int i = 0; i < _charViewUi._skinSelectBackSp.Length; ++i)
		{
			string bgSpName = (i == _charViewUi._skinSelectIdx) ?
				SelectSkinBackSpName : UnSelectSkinBackSpName;

			_charViewUi._skinSelectBackSp[i].spriteName = bgSpName;
		}

		// The take labels light up only at exact counts: owning 2 skins gives _skinTake1Lb alpha 1
		// and _skinTake2Lb 0.5, owning 3 reverses that, and any other count dims both.
		int haveSkinCnt = 0;
		for (int i = 0; i < _charViewUi._skinHasGo.Length; ++i)
		{
			bool isHaveSkin = character.HasSkin(i);
			haveSkinCnt = isHaveSkin ? haveSkinCnt + 1 : haveSkinCnt;
			NGUITools.SetActive(_charViewUi._skinHasGo[i], isHaveSkin);
		}

		_charViewUi._skinTake1Lb.alpha = (haveSkinCnt == 2) ? 1.0f : 0.5f;
		_charViewUi._skinTake2Lb.alpha = (haveSkinCnt == 3) ? 1.0f : 0.5f;

		bool isHave = character.HasSkin(_charViewUi._skinSelectIdx);
		bool isEquip = (_charViewUi._skinSelectIdx == character.equipSkin) ? true : false;
		// Only index 1 reads buyCostSkin1; every other index reads buyCostSkin2.
		int cost = (_charViewUi._skinSelectIdx == 1) ? dbData.buyCostSkin1 : dbData.buyCostSkin2;
		string costText = string.Format("{0:##,##0}", cost);

		_charViewUi._skinCostLb.text = costText;
		_charViewUi._charUiCtrl.SkinChange(_charViewUi._skinSelectIdx);

		// Change receives false when the selected skin is already equipped; the select button
		// shows for owned skins and the buy button for unowned ones.
		_charViewUi._selectBtnWidget.Change(!isEquip);
		NGUITools.SetActive(_charViewUi._selectBtn, isHave);
		NGUITools.SetActive(_charViewUi._skinBuyBtn, !isHave);
	}

	void UpdateUiOfCharIndicator()
	{
		// Only owned characters have their indicator updated; unowned ones keep the hidden state
		// set by InitSelectCharUi.
		for (int i = 0; i < _selectUi.Length; ++i)
		{
			if(ClCtrl.Instance.IsExistChar(_selectUi[i]._id))
				NGUITools.SetActive(_selectUi[i]._indicatorGo, IsUpgradePossible(_selectUi[i]._id));
		}
	}

	bool IsUpgradePossible(int charId)
	{
		// Returns true at the first enhance type other than AutoSpeed that can be enhanced, so
		// AutoSpeed never lights the indicator.
		foreach (CharEnhanceType enhanceType in System.Enum.GetValues(typeof(CharEnhanceType)))
		{
			if (ViewFunc.IsPossibleEnhanceChar(charId, enhanceType) && enhanceType != CharEnhanceType.AutoSpeed)
				return true;
		}

		return false;
	}

	EnhanceCharSelect GetSelectUi(int id)
	{
		for (int i = 0; i < _selectUi.Length; ++i)
		{
			if (_selectUi[i]._id == id) return _selectUi[i];
		}

		Debug.Log("Enhance Select Ui Not Find : " + id);
		return null;
	}

	/// <summary>
	/// Maps a tapped background sprite back to its character id, logging and returning 0 when the
	/// sprite belongs to no selector.
	/// </summary>
	int GetSelectUiId(UISprite backSp)
	{
		for (int i = 0; i < _selectUi.Length; ++i)
		{
			if (_selectUi[i]._backSp == backSp) return _selectUi[i]._id;
		}

		Debug.Log("Enhance Select Ui Not Find : " + backSp.name);
		return 0;
	}

	/// <summary>
	/// Returns the tapped sprite's position among the skin backgrounds, or logs and returns 0 when
	/// it is not found.
	/// </summary>
	int GetCharBuySkinIdx(UISprite backSp)
	{
		for (int i = 0; i < _charBuyUi._skinSelectBackSp.Length; ++i)
		{
			if (_charBuyUi._skinSelectBackSp[i] == backSp) return i;
		}

		Debug.Log("Char Buy Skin Idx Not Find : " + backSp.name);
		return 0;
	}

	int GetCharViewSkinIdx(UISprite backSp)
	{
		for(int i = 0; i < _charViewUi._skinSelectBackSp.Length; ++i)
		{
			if (_charViewUi._skinSelectBackSp[i] == backSp) return i;
		}

		Debug.Log("Char Buy Skin Idx Not Find : " + backSp.name);
		return 0;
	}
}
