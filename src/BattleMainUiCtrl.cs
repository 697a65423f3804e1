/*
 * Drives the main battle screen. At Init it spawns one controller per owned character, places the
 * sandbag and the active-skill panel, and subscribes to static LvEventMgr events that keep the
 * characters, bottom-menu indicators and tutorial prompts in step with game state. Screen taps,
 * throttled by _atkTime, make every character attack. Attacks go to the sandbag, and its death
 * callback drops weighted reward boxes one at a time. Boxes wait in _dropBoxList until they are
 * tapped, auto-collected or destroyed. Auto-collection is a coroutine that AutoGetCheck runs only
 * while boxes wait, and collected rewards go through ClCtrl and pooled effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Init must run before any tap, event or drop callback reaches this object, because those use the
/// lists and controllers it fills.
/// </summary>
public class BattleMainUiCtrl : UiCtrl
{
    //===========================================

    public BattleMainUi _mainUi;
    /// <summary>
    /// Bottom menu references: the menu buttons, the red-dot indicators switched with
    /// NGUITools.SetActive, and the sandbag and PvP menu widgets.
    /// </summary>
    public BattleMainBottomUi _bottomUi;

    public SandbagCtrl _sandbagCtrl;
    public TimeRewardCtrl _timeRewardCtrl;
    /// <summary>
    /// Each car is started with Init(false) in InitBase.
    /// </summary>
    public MoveCarCtrl[] _moveCarCtrl;

    /// <summary>
    /// Found by the "Effect" tag in InitBase, and used as the parent of every pooled cash, coin and
    /// box-get effect.
    /// </summary>
    GameObject _effectRoot;
    /// <summary>
    /// Created by ActSkillLoad. HandleCharBuyEvent and the ActSkill tutorial action call
    /// ChangeStatus on it, so those events must not arrive before Init has finished.
    /// </summary>
    ActSkillUiCtrl _actSkillUiCtrl;
    /// <summary>
    /// Handle of the running AutoGetCoroutine, or null when none is running. Only AutoGetCheck
    /// starts or clears it, so at most one runs at a time.
    /// </summary>
    Coroutine _autoGetCoroutine;

    /// <summary>
    /// Loop condition of AutoGetCoroutine: the loop ends after a pass in which this is true.
    /// </summary>
    bool _isPause;
    /// <summary>
    /// Seconds since the last accepted screen tap. Update adds to it every frame and OnClickScreen
    /// resets it to 0.
    /// </summary>
    float _atkTime;
    /// <summary>
    /// Counts the currency boxes collected by this controller and is compared with the
    /// RewardBoxTake tutorial condition.
    /// </summary>
    int _getDropBoxCnt;

    /// <summary>
    /// One controller per owned character, looked up by id through GetCharCtrlById. Characters
    /// bought later are appended.
    /// </summary>
    List<CharCtrl> _charCtrlList = new List<CharCtrl>();
    /// <summary>
    /// Boxes still waiting to be collected. Index 0 is the box that auto-collection takes next.
    /// </summary>
    List<DropBoxCtrl> _dropBoxList = new List<DropBoxCtrl>();
    /// <summary>
    /// Pools of effect objects. Inactive ones are reused, and all of them are destroyed only in
    /// OnDestroy.
    /// </summary>
    List<LabelCtrl> _cashEffectList = new List<LabelCtrl>();
    List<LabelCtrl> _coinEffectList = new List<LabelCtrl>();
    List<FrameAnim> _dropBoxGetEffectList = new List<FrameAnim>();

    //===========================================

    public override void Init()
    {
        // InitBase and the handlers come first. CharLoad must precede SandbackLoad, which places
        // the sandbag by character count, and ActSkillLoad must precede any event that uses
        // _actSkillUiCtrl.
        InitBase();
        InitEventHandler();

        CharLoad();
        SandbackLoad();
        ActSkillLoad();

        // Runs last, so time events are checked only after any login reward popup has been
        // answered.
        CheckLoginReward();
    }

    void Update()
    {
        _atkTime += Time.deltaTime;
    }

    void InitEventHandler()
    {
        // These LvEventMgr events are static, so every subscription here is removed in OnDestroy.
        // Without that, later events would call into this destroyed controller.
        LvEventMgr.HandleCharBuyEvent += HandleCharBuyEvent;
        LvEventMgr.HandleReqCharStatusEvent += HandleReqCharStatusEvent;
        LvEventMgr.HandleActSkillStatusEvent += HandleActSkillStatusEvent;
        LvEventMgr.HandleMissionStatusChangeEvent += HandleMissionStatusChangeEvent;
        LvEventMgr.HandleTutorialActionEvent += HandleTutorialActionEvent;
        LvEventMgr.HandleTutorialActiveEvent += HandleTutorialActiveEvent;
        LvEventMgr.HandleCoinChangeEvent += HandleCoinChangeEvent;
        LvEventMgr.HandleSandbagChangeEvent += HandleSandbagChangeEvent;
        SA.Common.Pattern.Singleton<TimeEventManager>.Instance.OnHasEvent += OnHasTimeEvent;
    }

    //===========================================

    void OnDestroy()
    {
        LvEventMgr.HandleCharBuyEvent -= HandleCharBuyEvent;
        LvEventMgr.HandleReqCharStatusEvent -= HandleReqCharStatusEvent;
        LvEventMgr.HandleActSkillStatusEvent -= HandleActSkillStatusEvent;
        LvEventMgr.HandleMissionStatusChangeEvent -= HandleMissionStatusChangeEvent;
        LvEventMgr.HandleTutorialActionEvent -= HandleTutorialActionEvent;
        LvEventMgr.HandleTutorialActiveEvent -= HandleTutorialActiveEvent;
        LvEventMgr.HandleCoinChangeEvent -= HandleCoinChangeEvent;
        LvEventMgr.HandleSandbagChangeEvent -= HandleSandbagChangeEvent;
        SA.Common.Pattern.Singleton<TimeEventManager>.Instance.OnHasEvent -= OnHasTimeEvent;

        // Waiting boxes and pooled effects are destroyed explicitly. The effects are parented
        // under _effectRoot, found by tag, rather than under this object.
        for(int i = 0; i < _dropBoxList.Count; i ++)
        {
            Destroy(_dropBoxList[i].gameObject);
        }

        for(int i = 0; i < _cashEffectList.Count; i ++)
        {
            Destroy(_cashEffectList[i].gameObject);
        }

        for(int i = 0; i < _coinEffectList.Count; i ++)
        {
            Destroy(_coinEffectList[i].gameObject);
        }

        for(int i = 0; i < _dropBoxGetEffectList.Count; i ++)
        {
            Destroy(_dropBoxGetEffectList[i].gameObject);
        }

        _cashEffectList.Clear();
        _coinEffectList.Clear();
        _dropBoxList.Clear();
        _dropBoxGetEffectList.Clear();
    }

    void InitBase()
    {
        _effectRoot = GameObject.FindWithTag("Effect");

        SoundMgr.Instance.PlayBgm("MainBgm");

        // Marks no popup as open. Tutorial actions check IsUiPopUpActive before they open a
        // screen.
        ClCtrl.Instance.UiPopUpActive(false);

        // The PvP indicator refreshes now and then every 10 seconds. The other indicators are set
        // once here and afterwards only on their events.
        StartCoroutine(UpdatePvPIndicatorCor());
        UpdateUiOfCharIndicator();
        UpdateUiOfSandbagIndicator();
        UpdateUiOfItemIndicaor();
        UpdateMissionIndicator();

        _timeRewardCtrl.Init();

        InitBottomMenu();

        for(int i = 0; i < _moveCarCtrl.Length; i ++)
        {
            _moveCarCtrl[i].Init(false);
        }

        // Fires the GameEnter tutorial condition only after the menus and indicators are ready.
        ClCtrl.Instance.CheckTutorial(TutorialConditionType.GameEnter);
    }

    void InitBottomMenu()
    {
        // A menu is enabled once its tutorial has unlocked it. This also reruns when such a
        // tutorial action arrives.
        bool isSandbagEnhanceMenu = ClCtrl.Instance.IsActiveMenu(TutorialActiveType.SandbagEnhanceMenu);
        bool isPvPMenu = ClCtrl.Instance.IsActiveMenu(TutorialActiveType.PvPMenu);

        _bottomUi._sandbagWidget.Change(isSandbagEnhanceMenu);
        _bottomUi._pvpWidget.Change(isPvPMenu);
    }

    void CharLoad()
    {
        List<Character> charList = ClCtrl.Instance.GetCharList();
        // Sorted by id.
        // _charHpSlider[i] pairs with the list index i, so the slider assignment follows this
        // order.
        charList.Sort((left, right) => left.id.CompareTo(right.id));

        for(int i = 0; i < charList.Count; i ++)
        {
            CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(charList[i].id);

            // The position slot and render queue come from the character id, so each id always
            // takes the same slot in _charPosInfo.
            CharPosType charPosType = ViewFunc.GetCharPosType(charDbData.id);
            int renderque = ViewFunc.GetCharRenderque(charPosType);

            GameObject charGo = PrefabFunc.InstantiatePrefab(charDbData.path, _mainUi._userRoot);
            CharCtrl charCtrl = charGo.AddComponent<CharCtrl>();

            CharCtrlInitData charCtrlInitData = new CharCtrlInitData(charList[i], _mainUi._charHpSlider[i], CharAtkCallBack, renderque);
            charCtrl.Init(charCtrlInitData);
            _charCtrlList.Add(charCtrl);

            // _charPosInfo is indexed by the integer value of the position type.
            Vector3 charPos = _mainUi._charPosInfo[(int)charPosType];
            charGo.transform.localPosition = charPos;
            // Slots numbered 9 and above are turned 180 degrees about the Y axis.
            if((int)charPosType >= 9)
            {
                charGo.transform.Rotate(new Vector3(0, 180, 0));
            }
        }
    }

    void SandbackLoad()
    {
        // One character puts the sandbag in slot 0, and two or more put it in slot 1. This reads
        // _charCtrlList, so CharLoad must already have run.
        int sandboxPosIdx = (_charCtrlList.Count == 1) ? 0 : 1;
        SandbagInitData sandbagInitData = new SandbagInitData(SandbagDieCallBack);
        _sandbagCtrl.Init(sandbagInitData);
        _sandbagCtrl.transform.localPosition = _mainUi._sandbagPosInfo[sandboxPosIdx];
    }

    void ActSkillLoad()
    {
        GameObject actSkillUiGo = PrefabFunc.InstantiatePrefab(UiId.ActSkillUi, _mainUi._actSkillUiRoot);
        _actSkillUiCtrl = actSkillUiGo.GetComponent<ActSkillUiCtrl>();
        _actSkillUiCtrl.Init();
    }
    void CheckLoginReward()
    {
        int coin = ClCtrl.Instance.GetLogInRewardCoin();

        // With a coin reward, CheckEvent waits for the popup's callback. Otherwise it runs at
        // once. Either way, time events are checked after the login reward is handled.
        if(coin > 0)
        {
            LoginRewardPopUpData data = new LoginRewardPopUpData(coin
            , new BaseCallBack((result) =>
                {
                    SA.Common.Pattern.Singleton<TimeEventManager>.Instance.CheckEvent();
                }
            ));

            PopUpMgr.Instance.SendToPopUp(PopUpId.LoginRewardPopUp, data);

        }
        else
        {
            SA.Common.Pattern.Singleton<TimeEventManager>.Instance.CheckEvent();
        }
    }
    //===========================================

    public void CharAtkCallBack(CharAtkData atkData)
    {
        // Every character's attack goes to the single sandbag. Its death comes back through
        // SandbagDieCallBack.
        _sandbagCtrl.CharAtk(atkData);
    }

    public void SandbagDieCallBack(int sandbagId)
    {
        // Counts the kill, then drops that sandbag's boxes one by one on a coroutine.
        ClCtrl.Instance.DestroySandbagCntUp();
        StartCoroutine(RewardBoxDropProcess(sandbagId));
    }

    //==========================================

    public void HandleMissionStatusChangeEvent(System.EventArgs eventArgs)
    {
        UpdateMissionIndicator();
    }

    //===========================================

    public void HandleActSkillStatusEvent(System.EventArgs eventArgs)
    {
        LvEventMgr.ActSkillStatusEventArgs args = eventArgs as LvEventMgr.ActSkillStatusEventArgs;

        for(int i = 0; i < _charCtrlList.Count; i ++)
        {            
            // MadnessMode applies to every character. Any other skill applies only to characters
            // whose own skill type matches it.
            if(_charCtrlList[i].GetActSkillType() == args._skillType || args._skillType == ActSkillType.MadnessMode)
            {
                _charCtrlList[i].SetActSkillStatus(args._skillType, args._isActSkillActive);
            }
        }
    }

    public void HandleReqCharStatusEvent(System.EventArgs eventArgs)
    {
        LvEventMgr.ReqCharStatusEventArgs args = eventArgs as LvEventMgr.ReqCharStatusEventArgs;

        for(int i = 0; i < _charCtrlList.Count; i ++)
        {    
            // Only the first character with the requested skill answers. If none matches, no
            // response event is sent.
            if(_charCtrlList[i].GetActSkillType() == args._skillType)
            {
                CharState state = _charCtrlList[i].GetCharState();
                LvEventMgr.ResCharStatusEventArgs sendArgs = new LvEventMgr.ResCharStatusEventArgs(state);
                LvEventMgr.SendResCharStatusEvent(sendArgs);
                break;
            }
        }
    }

    public void HandleCharBuyEvent(System.EventArgs eventArgs)
    {
        // Rebuilds against the full owned list. Existing controllers are refreshed, new ids get an
        // appended controller, and every character is placed again by its position slot.
        List<Character> charList = ClCtrl.Instance.GetCharList();
        charList.Sort((left, right) => left.id.CompareTo(right.id));

        for(int i = 0; i < charList.Count; i ++)
        {
            CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(charList[i].id);
            CharCtrl charCtrl = GetCharCtrlById(charList[i].id);

            CharPosType charPosType = ViewFunc.GetCharPosType(charDbData.id);
            int renderque = ViewFunc.GetCharRenderque(charPosType);
            if(charCtrl == null)
            {
                GameObject charGo = PrefabFunc.InstantiatePrefab(charDbData.path, _mainUi._userRoot);
                charCtrl = charGo.AddComponent<CharCtrl>();

                CharCtrlInitData charCtrlInitData = new CharCtrlInitData(charList[i], _mainUi._charHpSlider[i], CharAtkCallBack, renderque);
                charCtrl.Init(charCtrlInitData);
                _charCtrlList.Add(charCtrl);

                if((int)charPosType >= 9)
                {
                    charCtrl.transform.Rotate(new Vector3(0, 180, 0));
                }
            }
            else
            {
                CharCtrlInitData charCtrlInitData = new CharCtrlInitData(charList[i], _mainUi._charHpSlider[i], CharAtkCallBack, renderque);
                charCtrl.RefreshData(charCtrlInitData);
            }

            Vector3 charPos = _mainUi._charPosInfo[(int)charPosType];
            charCtrl.transform.localPosition = charPos;

        }
        // Uses the same rule as SandbackLoad: a second character moves the sandbag from slot 0 to
        // slot 1. The skill panel is then refreshed for the new roster.
        int sandboxPosIdx = (_charCtrlList.Count == 1) ? 0 : 1;
        _sandbagCtrl.transform.localPosition = _mainUi._sandbagPosInfo[sandboxPosIdx];
        _actSkillUiCtrl.ChangeStatus();
    }

    public void HandleTutorialActionEvent(System.EventArgs eventArgs)
    {
        int tutorialId = (eventArgs as LvEventMgr.TutorialActionEventArgs)._tutorialId;
        TutorialDbData dbData = DbSingleton<TutorialDbMgr>.Instance.GetDbData(tutorialId);
    
        // The first switch reacts to what the tutorial unlocks and the second to what it asks the
        // screen to do. Both run for every tutorial.
        switch(dbData.ActiveType)
        {
            case TutorialActiveType.ActSkill:
                _actSkillUiCtrl.ChangeStatus();
                break;
            case TutorialActiveType.SandbagEnhanceMenu:
            case TutorialActiveType.PvPMenu:
                InitBottomMenu();
                break;
            case TutorialActiveType.CharSelectTap:
                break;
        }

        switch(dbData.ActionType)
        {
            case TutorialActionType.CharEnhanceUiMove:
                // Screen moves happen only when no popup is open, so a tutorial does not open a
                // screen over a popup.
                if(!ClCtrl.Instance.IsUiPopUpActive())
                {
                    OnClickEnhanceOfChar();
                }
                break;
            case TutorialActionType.ActSkillFreeUse:
                // The tutorial row's actionValue is read as the ActSkillType to grant for free.
                LvEventMgr.ActSkillFreeEventArgs actSkillFreeEventArgs = new LvEventMgr.ActSkillFreeEventArgs((ActSkillType)dbData.actionValue);
                LvEventMgr.SendActSkillFreeEvent(actSkillFreeEventArgs);
                break;
            case TutorialActionType.ItemEnhanceUiMove:
                if(!ClCtrl.Instance.IsUiPopUpActive())
                {
                    OnClickEnhanceOfItem();
                }
                break;
            case TutorialActionType.PlatformWebMove:
                Application.OpenURL("market://details?id=com.example.fighter");
                break;
            case TutorialActionType.ShopUiMove:
                if(!ClCtrl.Instance.IsUiPopUpActive())
                {
                    OnClickShop();
                }
                break;
            case TutorialActionType.SandbagHpChange:
                break;
            case TutorialActionType.SandbagEnhanceUiMove:
                if(!ClCtrl.Instance.IsUiPopUpActive())
                {
                    OnClickEnhanceOfPlace();
                }
                break;
        }
    }

    public void HandleTutorialActiveEvent(System.EventArgs eventArgs)
    {
        int tutorialId = (eventArgs as LvEventMgr.TutorialActiveEventArgs)._tutorialId;
        TutorialDbData dbData = DbSingleton<TutorialDbMgr>.Instance.GetDbData(tutorialId);

        TutorialActiveType activeType = dbData.ActiveType;
        switch(activeType)
        {
            case TutorialActiveType.CharSelectTap:
                // Spawns the tutorial highlight animation under the button of the newly unlocked
                // menu.
                FrameAnim charTapActiveAnim = PrefabFunc.InstantiatePrefab(SfxId.TutorialActive, _bottomUi._charBtn).GetComponent<FrameAnim>();
                charTapActiveAnim.Init(Vector3.zero);
                break;
            case TutorialActiveType.SandbagEnhanceMenu:
                FrameAnim sandboxTapActiveAnim = PrefabFunc.InstantiatePrefab(SfxId.TutorialActive, _bottomUi._sandbagBtn).GetComponent<FrameAnim>();
                sandboxTapActiveAnim.Init(Vector3.zero);
                break;
            case TutorialActiveType.PvPMenu:
                FrameAnim pvpTapActiveAnim = PrefabFunc.InstantiatePrefab(SfxId.TutorialActive, _bottomUi._pvpBtn).GetComponent<FrameAnim>();
                pvpTapActiveAnim.Init(Vector3.zero);
                break;
        }
    }

    public void HandleCoinChangeEvent(System.EventArgs eventArgs)
    {
        // A coin change can switch any cost-based indicator, so all three are rechecked.
        UpdateUiOfCharIndicator();
        UpdateUiOfSandbagIndicator();
        UpdateUiOfItemIndicaor();
    }

    public void HandleSandbagChangeEvent(System.EventArgs eventArgs)
    {
        UpdateUiOfSandbagIndicator();
    }

    public void OnHasTimeEvent(DataServerEvent eventData)
    {
        List<ExtraReward> extraRewardList = new List<ExtraReward>();
        // Each compIdx is read as a RewardType and compCnt as its amount. Each entry is granted
        // through TakeReward, and all the results are shown together in one popup.
        for(int i = 0; i < eventData.compList.Length; ++i)
        {
            RewardType type = (RewardType)eventData.compList[i].compIdx;
            int count = eventData.compList[i].compCnt;
            TakeRewardResult takeRewardResult = ClCtrl.Instance.TakeReward(type, count);
            extraRewardList.AddRange(takeRewardResult.rewardList);
        }

        PopUpMgr.Instance.SendToPopUp(PopUpId.RewardTakePopUp
                                     , new RewardTakePopUpData(CapDbMgr.GetCap("push_reward_title"), extraRewardList));
    }

    //===========================================

    public void OnClickScreen()
    {
        // Taps closer together than the configured delay are ignored. For example, with a 0.3 s
        // delay, a tap 0.2 s after an accepted one does nothing, and _atkTime keeps growing.
        if(_atkTime >= SettingMgr.Instance._settingData._battleInfo._touchScreenDelayTime)
        {
            _atkTime = 0;
            ClCtrl.Instance.CheckTutorial(TutorialConditionType.PunchClick);
            for(int i = 0; i < _charCtrlList.Count; i ++)
            {
                _charCtrlList[i].OnClickScreen();
            }
        }
    }

    public void OnClickMission()
    {
        PopUpMgr.Instance.SendToPopUp(PopUpId.MissionPopUp);
    }

    public void OnClickShop()
    {
        // Each call instantiates a new sub-screen beside this UI under its parent. The enhance
        // handlers below follow the same pattern.
        GameObject shopUiGo = PrefabFunc.InstantiatePrefab(UiId.ShopUi, transform.parent.gameObject);
        ShopUiCtrl shopUiCtrl = shopUiGo.GetComponent<ShopUiCtrl>();

        ShopUiData data = new ShopUiData(ShopTap.Item);
        shopUiCtrl.Activate(data);
    }

    public void OnClickEnhanceOfChar()
    {
        GameObject EnhanceCharUiGo = PrefabFunc.InstantiatePrefab(UiId.EnhanceCharUi, transform.parent.gameObject);
        EnhanceSubUiCtrl EnhanceCharUiCtrl = EnhanceCharUiGo.GetComponent<EnhanceSubUiCtrl>();

        EnhanceCharUiCtrl.Init();
    }

    public void OnClickEnhanceOfPlace()
    {
        GameObject EnhancePlaceUiGo = PrefabFunc.InstantiatePrefab(UiId.EnhancePlaceUi, transform.parent.gameObject);
        EnhanceSubUiCtrl EnhancePlaceUiCtrl = EnhancePlaceUiGo.GetComponent<EnhanceSubUiCtrl>();

        EnhancePlaceUiCtrl.Init();
    }
    public void OnClickEnhanceOfItem()
    {
        GameObject EnhanceItemUiGo = PrefabFunc.InstantiatePrefab(UiId.EnhancePvPUi, transform.parent.gameObject);
        EnhanceSubUiCtrl EnhanceItemUiCtrl = EnhanceItemUiGo.GetComponent<EnhanceSubUiCtrl>();

        EnhanceItemUiCtrl.Init();
    }
    public void OnClickPvP()
    {
        LvEventMgr.MoveUiEventArgs args = new LvEventMgr.MoveUiEventArgs(UiId.ChallengeMainUi, new ChallengeMainUiData(ChallengeMode.Challenge, Result.None));
        LvEventMgr.SendMoveUiEvent(args);
    }

    IEnumerator UpdatePvPIndicatorCor()
    {
        // Runs once immediately, then again every 10 seconds while the object stays active.
        do
        {
            UpdatePvPIndicator();

            yield return new WaitForSeconds(10.0f);
        }while(gameObject.activeSelf);
    }

    void UpdatePvPIndicator()
    {
        bool isPossible = ClCtrl.Instance.IsActiveMenu(TutorialActiveType.PvPMenu);

        if(isPossible)
        {
            // When PvP is unlocked, the dot shows only if the challenge or PvP ticket count is at
            // its maximum.
            if(ClCtrl.Instance.IsChallengeTicketMax() || ClCtrl.Instance.IsPvPTicketMax())
            {
                isPossible = true;
            }
            else
            {
                isPossible = false;
            }
        }

        NGUITools.SetActive(_bottomUi._pvpIndicator, isPossible);
    }

    void UpdateMissionIndicator()
    {
        bool isPossible = false;

        // Any single completed mission type is enough to light the indicator.
        foreach(MissionType type in System.Enum.GetValues(typeof(MissionType)))
        {
            bool isMissionComplete = ClCtrl.Instance.IsMissionComplete(type);

            if(isMissionComplete)
            {
                isPossible = true;
                break;
            }
        }

        NGUITools.SetActive(_bottomUi._missionIndicator, isPossible);
    }

    void UpdateUiOfCharIndicator()
    {
        List<Character> charList = ClCtrl.Instance.GetCharList();

        // Stops at the first character that has an upgrade available.
        for(int i = 0; i < charList.Count; i ++)
        {
            bool isUpgradePossible = IsUpgradePossible(charList[i].id);
            if(isUpgradePossible)
            {
                NGUITools.SetActive(_bottomUi._charIndicator, true);
                return;
            }
        }
        
        NGUITools.SetActive(_bottomUi._charIndicator, false);
    }   

    bool IsUpgradePossible(int charId)
    {
        foreach(CharEnhanceType type in System.Enum.GetValues(typeof(CharEnhanceType)))
        {
            bool isEnhancePossible = ViewFunc.IsPossibleEnhanceChar(charId, type);

            // The AutoSpeed enhancement is left out, so it alone never lights the character
            // indicator.
            if(isEnhancePossible && type != CharEnhanceType.AutoSpeed)
            {
                return true;
            }
        }
        return false;
    }

    void UpdateUiOfSandbagIndicator()
    {
        int sandbagId = ClCtrl.Instance.GetSandbagId();
        SandbagDbData dbData = DbSingleton<SandbagDbMgr>.Instance.GetDbData(sandbagId);
        int upgradeCost = dbData.lvUpCost;

        // Hidden first, then shown only if the menu is unlocked, the coin covers lvUpCost and the
        // sandbag is not at max level.
        NGUITools.SetActive(_bottomUi._sandbagIndicator, false);
        bool isSandbagEnhanceMenu = ClCtrl.Instance.IsActiveMenu(TutorialActiveType.SandbagEnhanceMenu);
        if(isSandbagEnhanceMenu && ClCtrl.Instance.GetCoin() >= upgradeCost && !DbSingleton<SandbagDbMgr>.Instance.IsMaxLv(sandbagId))
        {
            NGUITools.SetActive(_bottomUi._sandbagIndicator, true);
        }
    }

    void UpdateUiOfItemIndicaor()
    {
        // Shown for the first item in any part that can be upgraded and whose cost the current
        // coin covers.
        foreach(ItemParts parts in System.Enum.GetValues(typeof(ItemParts)))
        {
            List<Item> items = ClCtrl.Instance.GetItemListByParts(parts);
            for(int i = 0; i < items.Count; i ++)
            {
                if(ClCtrl.Instance.IsPossibleUpgradeItem(items[i].id))
                {
                    int cost = DbSingleton<ItemDbMgr>.Instance.GetDbData(items[i].id).cost;
                    if(cost <= ClCtrl.Instance.GetCoin())
                    {
                        NGUITools.SetActive(_bottomUi._itemIndicator, true);
                        return;
                    }
                }
            }
        }

        NGUITools.SetActive(_bottomUi._itemIndicator, false);
    }

    //==========================================

    IEnumerator AutoGetCoroutine()
    {
        do
        {
            // Read on each pass, so turning AutoPunch on or off changes the wait and the chance
            // from the next pass.
            bool isActAuto = ClCtrl.Instance.GetActSkillStatus(ActSkillType.AutoPunch);
            float fTime = isActAuto ? SettingMgr.Instance._settingData._battleInfo._actSkillAutoGetTime : SettingMgr.Instance._settingData._battleInfo._autoGetTime;

            yield return new WaitForSeconds(fTime);

            // prob comes from the level table at the current auto-get level.
            int prob = DbSingleton<LevelDbMgr>.Instance.GetValue(
                                                         SettingMgr.Instance._settingData._dataInfo._autoGetId,
                                                         ClCtrl.Instance.GetAutoGetLv());            

            // Integer Random.Range excludes its top value, so rand is 0 to 100. With prob 30, 31
            // of the 101 values take a box. With AutoPunch, rand is 0, so any prob of 0 or more
            // takes one.
            int rand = isActAuto ? 0: Random.Range(0, 101);
            if(rand <= prob && _dropBoxList.Count > 0)
            {
                // Always takes the oldest waiting box, at index 0.
                DropBoxTouchCallBack(_dropBoxList[0]);
            }
        }while(!_isPause);
    }

    IEnumerator RewardBoxDropProcess(int sandbagId)
    {
        List<SandbagRewardBox> rewadList = GetDropRewardList(sandbagId);
        for(int i = 0 ; i < rewadList.Count; i ++)
        {
            RewardType type = (RewardType)rewadList[i].type;
            // Integer Random.Range excludes its top value, so max + 1 makes max reachable. For
            // example, min 2 and max 5 give 2 to 5.
            int count = Random.Range(rewadList[i].min, rewadList[i].max + 1);
            DropBoxData dropBoxData = new DropBoxData(type, count, DropBoxTouchCallBack, DropBoxDestroyCallBack);

            GameObject boxObj = PrefabFunc.InstantiatePrefab(SfxId.DropBox, _mainUi._dropBoxRoot);
            DropBoxCtrl boxCtrl = boxObj.GetComponent<DropBoxCtrl>();
            boxCtrl.Init(dropBoxData);
            _dropBoxList.Add(boxCtrl);

            // Boxes appear one per delay, and auto-collection is considered only after the last
            // one has dropped.
            yield return new WaitForSeconds(SettingMgr.Instance._settingData._battleEffectInfo._rewardBoxDropDelayTime);
        }
        AutoGetCheck();
    }

    public void DropBoxTouchCallBack(DropBoxCtrl ctrl)
    {
        // Ignores boxes already taken or removed, so a double tap, or a tap racing
        // auto-collection, does nothing.
        if(_dropBoxList.Contains(ctrl))
        {
            int itemId = ctrl.GetDropBoxData()._dropItemId;

            // A negative item id marks a currency box, which is collected at once. An item box
            // needs free space in its item's part.
            if(itemId < 0)
            {
                GetDropBoxGetEffect().Init(ctrl.transform.position);
                GetDropBox(ctrl);
            }
            else
            {
                ItemDbData itemData = DbSingleton<ItemDbMgr>.Instance.GetDbData(itemId);
                if(ClCtrl.Instance.IsPossibleAddItem(itemData.Parts))
                {
                    StartCoroutine(ItemBoxDelay(ctrl));
                }
                else
                {
                    SoundMgr.Instance.PlaySound("InvenFull");
                    PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("inven_full_warning_msg"), ToastStatus.Negative);
                    ClCtrl.Instance.CheckTutorial(TutorialConditionType.InvenFull);
                    // With a full inventory the box stays in _dropBoxList, so it can be tapped
                    // again or auto-collected later; it moves to the end, so auto-collect goes on
                    // to the boxes behind it.
                    ctrl.AnimChange(DropBoxItemAnim.ItemNotGet);
                    _dropBoxList.Remove(ctrl);
                    _dropBoxList.Add(ctrl);
                }
            }

        }
    }

    IEnumerator ItemBoxDelay(DropBoxCtrl ctrl)
    {
        SoundMgr.Instance.PlaySound("RewardBoxGet");

        // Removed first so the box cannot be taken again during the 0.5 s animation. The reward is
        // saved only after the wait.
        _dropBoxList.Remove(ctrl);
        GetDropBoxGetEffect().Init(ctrl.transform.position);
        ctrl.AnimChange(DropBoxItemAnim.ItemGet);
        yield return new WaitForSeconds(0.5f);  

        DropBoxData data = ctrl.GetDropBoxData();
        SaveDropItem(data);
        ClCtrl.Instance.CheckTutorial(TutorialConditionType.ItemTake);
        Destroy(ctrl.gameObject);   
    }

    void GetDropBox(DropBoxCtrl ctrl)
    {
        // Removed before AutoGetCheck, so taking the last box stops auto-collection.
        _dropBoxList.Remove(ctrl);
        AutoGetCheck();

        DropBoxData data = ctrl.GetDropBoxData();
        SaveDropItem(data);

        SoundMgr.Instance.PlaySound("RewardBoxGet");
        DropBoxGetEffect(data._type, data._count, ctrl.transform.position);
        Destroy(ctrl.gameObject);
        
        CheckTutorialRewardBox();
    }

    void CheckTutorialRewardBox()
    {
        // Only currency boxes taken through GetDropBox are counted here.
        _getDropBoxCnt ++;

        int tutorialId = ClCtrl.Instance.GetIdByConditionType(TutorialConditionType.RewardBoxTake);
        bool isCompleted = ClCtrl.Instance.IsCompletedTutorial(tutorialId);

        if(!isCompleted)
        {
            TutorialDbData dbData = DbSingleton<TutorialDbMgr>.Instance.GetDbData(tutorialId);
            // Fires only on the exact count. For example, a conditionValue of 3 triggers on the
            // third box, and later boxes do not.
            if(dbData.conditionValue == _getDropBoxCnt)
            {
                ClCtrl.Instance.CheckTutorial(TutorialConditionType.RewardBoxTake);
            }
        }
    }

    public void DropBoxDestroyCallBack(DropBoxCtrl ctrl)
    {
        // The Contains check turns a second call for the same box into a no-op.
        if(_dropBoxList.Contains(ctrl))
        {
            _dropBoxList.Remove(ctrl);
            AutoGetCheck();
            Destroy(ctrl.gameObject);
        }
    }

    /// <summary>
    /// Keeps the coroutine in step with the list: it is stopped and cleared when the list is empty,
    /// and started when boxes wait and none is running. Called after a drop finishes and after each
    /// removal.
    /// </summary>
    void AutoGetCheck()
    {
        // 첫 보상박스에 오토가 적용되므로 보상박스가 없을 때 체크해줌
        if(_dropBoxList.Count == 0)
        {
            // No coroutine runs yet when the last box goes before the drop has finished.
            if (_autoGetCoroutine != null)
                StopCoroutine(_autoGetCoroutine);
            _autoGetCoroutine = null;
        }
        else if(_autoGetCoroutine == null)
        {
            _autoGetCoroutine = StartCoroutine(AutoGetCoroutine());
        }
    }

    //===========================================

    void DropBoxGetEffect(RewardType type, int count, Vector3 startPos)
    {
        // Only cash and coin show a number label. Other reward types show none here.
        if(type == RewardType.Cash)
        {
            GetCashEffectLabelCtrl().Init(count.ToString(), startPos);
        }
        else if(type == RewardType.Coin)
        {
            GetCoinEffectLabelCtrl().Init(count.ToString(), startPos);
        }
    }

    /// <summary>
    /// Returns the first inactive label for reuse, or else instantiates one under _effectRoot and
    /// adds it. The pool grows to the largest number of labels active at once.
    /// </summary>
    LabelCtrl GetCashEffectLabelCtrl()
    {
        LabelCtrl ret = null;
        for(int i = 0; i < _cashEffectList.Count; i ++)
        {
            if(!_cashEffectList[i].IsActive())
            {
                ret = _cashEffectList[i];
                break;
            }
        }

        if(ret == null)
        {
            GameObject EffectGo = PrefabFunc.InstantiatePrefab(SfxId.Drop_Effect_Cash, _effectRoot);
            ret = EffectGo.GetComponent<LabelCtrl>();
            _cashEffectList.Add(ret);
        }
        return ret;
    }

    /// <summary>
    /// Same pooling as the cash labels, using the coin effect prefab.
    /// </summary>
    LabelCtrl GetCoinEffectLabelCtrl()
    {
        LabelCtrl ret = null;
        for(int i = 0; i < _coinEffectList.Count; i ++)
        {
            if(!_coinEffectList[i].IsActive())
            {
                ret = _coinEffectList[i];
                break;
            }
        }

        if(ret == null)
        {
            GameObject EffectGo = PrefabFunc.InstantiatePrefab(SfxId.Drop_Effect_Coin, _effectRoot);
            ret = EffectGo.GetComponent<LabelCtrl>();
            _coinEffectList.Add(ret);
        }
        return ret;
    }

    /// <summary>
    /// Same pooling, used for the box-get animation.
    /// </summary>
    FrameAnim GetDropBoxGetEffect()
    {
        FrameAnim ret = null;

        for(int i = 0; i < _dropBoxGetEffectList.Count; i ++)
        {
            if(!_dropBoxGetEffectList[i].IsActive())
            {
                ret = _dropBoxGetEffectList[i];
                break;
            }
        }        

        if(ret == null)
        {
            ret = PrefabFunc.InstantiatePrefab(SfxId.DropBoxGet, _effectRoot).GetComponent<FrameAnim>();
            _dropBoxGetEffectList.Add(ret);
        }
        return ret;
    }

    //===========================================

    void SaveDropItem(DropBoxData data)
    {
        // Coin and Cash add the box's count. Any other type adds the box's item by _dropItemId and
        // ignores the count.
        if(data._type == RewardType.Coin)
        {
            ClCtrl.Instance.CoinChange(data._count);
        }
        else if(data._type == RewardType.Cash)
        {
            ClCtrl.Instance.CashChange(data._count);
        }
        else
        {
            ClCtrl.Instance.AddItem(data._dropItemId); 
        }
    }

    /// <summary>
    /// Draws rewardCount entries from the sandbag's reward table, weighted by prob. The same entry
    /// can be drawn more than once.
    /// </summary>
    List<SandbagRewardBox> GetDropRewardList(int sandbagId)
    {
        SandbagDbData dbData = DbSingleton<SandbagDbMgr>.Instance.GetDbData(sandbagId);
        List<SandbagRewardBox> ret = new List<SandbagRewardBox>(); 

        for(int i = 0 ; i < dbData.rewardCount; i ++)
        {
            int totalProb = 0;
            int j;
            for(j = 0 ; j < dbData.reward.Count; j ++)
            {
                totalProb += dbData.reward[j].prob;
            }

            // Walks the table from its end, adding probs until the running sum reaches randProb.
            // For example, probs 50, 30, 20 give a total of 100. A randProb of 35 passes 20, then
            // reaches 50 at the middle entry, which is picked.
            int randProb = Random.Range(0, totalProb + 1);
            int curProb = 0;
            for(j = dbData.reward.Count - 1; j >= 0; j --)
            {
                curProb += dbData.reward[j].prob;

                if(curProb >= randProb)
                {
                    ret.Add(dbData.reward[j]);
                    break;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Linear search by character id. Returns null when no controller exists yet, which
    /// HandleCharBuyEvent treats as a new purchase.
    /// </summary>
    CharCtrl GetCharCtrlById(int charId)
    {
        for(int i = 0; i < _charCtrlList.Count; i ++)
        {
            if(_charCtrlList[i].GetCharId() == charId)
            {
                return _charCtrlList[i];
            }
        }
        return null;
    }
}
