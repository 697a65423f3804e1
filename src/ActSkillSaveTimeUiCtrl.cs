/*
 * Drives one timed active-skill button that switches between a wait view and an in-use view with a
 * countdown that ticks once per second. Activate reads the skill record and level values, restores
 * any saved remaining time from ClCtrl, fills the cost and time labels, and then subscribes to
 * cash, free-skill and tutorial events. Every status switch goes through StatusChange, which swaps
 * the two views and starts the SkillTimeReduce coroutine when the skill enters use. Buying time
 * adds to _remainTime, and the value is written back to ClCtrl on every tick and on destroy, so
 * the countdown outlives this button.
 */
using System.Collections;
using UnityEngine;

public class ActSkillSaveTimeUiCtrl : ActSkillItemUiCtrl
{
    public UISprite _iconSp;
    public ActSkillSaveTimeWaitUi _waitUi;
    public ActSkillSaveTimeSkillUseUi _skillUseUi;
    public Animation _animation;

    private ActSkillType _actSkillType;
    private int _skillTime;
    /// <summary>
    /// Seconds left on the running skill, where a positive value means in use. SkillTimeReduce
    /// counts it down and UpdateUiOfRemainTime mirrors it into ClCtrl.
    /// </summary>
    private long _remainTime;
    /// <summary>
    /// Cash for one purchase unit; the x10 and x100 buttons multiply it by their count.
    /// </summary>
    private int _useCost;
    /// <summary>
    /// Set when three or fewer seconds remain, so the ending animation plays once per run. It is
    /// cleared when the countdown finishes.
    /// </summary>
    private bool _isEndAnim;

    /// <summary>
    /// Handle of the three-second hide timer for the time-plus panel, kept so a click or purchase
    /// can stop or restart it.
    /// </summary>
    private Coroutine _skillPlusCor;
    /// <summary>
    /// Non-null while the countdown runs; StatusChange checks it so only one countdown coroutine
    /// exists.
    /// </summary>
    private Coroutine _skillTimeReduce;

    public override void Activate(IUiData uiData = null)
    {
        _uiData = uiData as ActSkillItemUiData;

        // InitValues must run first because UpdateUi reads the _useCost and _skillTime values it
        // sets.
        InitValues();
        UpdateUi();
        InitEventHandler();
    }

    private void InitValues()
    {
        var actSkillDbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(_uiData._actSkillId);

        // 값 설정
        _actSkillType   = actSkillDbData.SkillType;
        // Integer division by 10 truncates, so a stored level value of 605 gives a 60 second base
        // duration.
        _skillTime      = DbSingleton<LevelDbMgr>.Instance.GetValue(actSkillDbData.lvId, _uiData._actSkillLv) / 10;
        _useCost        = DbSingleton<LevelDbMgr>.Instance.GetPadding(actSkillDbData.lvId, _uiData._actSkillLv);

        // 이미지 설정
        _iconSp.spriteName = ViewFunc.GetActSkillSpriteName(_actSkillType);

        // 스킬 확인
        _remainTime = ClCtrl.Instance.GetActSkillRemainTime(_actSkillType);

        // The time-plus panel starts hidden and opens only after a use or a click on the plus
        // button.
        NGUITools.SetActive(_skillUseUi._timePlusGo, false);

        // A saved positive remaining time can send the button straight to InUse, which resumes the
        // countdown.
        StatusChange(GetSkillStatus());
    }

    private void InitEventHandler()
    {
        LvEventMgr.HandleCashChangeEvent    += HandleCashChangeEvent;
        LvEventMgr.HandleActSkillFreeEvent += HandleActSkillFreeEvent;

        LvEventMgr.HandleTutorialActiveEvent += HandleTutorialActiveEvent;
    }

    void OnDestroy() // 이벤트 핸들러 해제
    {
        LvEventMgr.HandleCashChangeEvent -= HandleCashChangeEvent;
        LvEventMgr.HandleActSkillFreeEvent -= HandleActSkillFreeEvent;
        LvEventMgr.HandleTutorialActiveEvent -= HandleTutorialActiveEvent;

        // Saving here lets InitValues pick up the countdown when this skill's button is activated
        // again.
        ClCtrl.Instance.SetActSkillRemainTime(_actSkillType, _remainTime);
    }

    /******************** Event Handlers START ********************/
    public void HandleCashChangeEvent(System.EventArgs eventArgs)
    {
        // Cash matters only while the skill is idle. When idle, a balance below _useCost flips the
        // button to ImpossibleToUse and a higher balance flips it back.
        if(_remainTime <= 0)
        {
            StatusChange(GetSkillStatus());
        }
    }

    public void HandleActSkillFreeEvent(System.EventArgs eventArgs)
    {
        ActSkillType actSkillType = (eventArgs as LvEventMgr.ActSkillFreeEventArgs)._actSkillType;

        if (_actSkillType == actSkillType)
        {
            // A free use adds one base duration to whatever is left. If the skill is already
            // InUse, StatusChange changes nothing and the running countdown simply gets more time.
            _remainTime += _skillTime;
            StatusChange(ActSkillStatus.InUse);

            SkillShowSoundCheck();
        }
    }

    private void HandleTutorialActiveEvent(System.EventArgs eventArgs)
    {
        int tutorialId = (eventArgs as LvEventMgr.TutorialActiveEventArgs)._tutorialId;
        TutorialDbData tutorialDbData = DbSingleton<TutorialDbMgr>.Instance.GetDbData(tutorialId);

        // Reacts only to tutorials whose active value equals this button's skill type cast to int,
        // and spawns the effect as a child of this button.
        if (tutorialDbData.ActiveType == TutorialActiveType.ActSkill && tutorialDbData.activeValue == (int)_actSkillType)
        {
            var go = PrefabFunc.InstantiatePrefab(SfxId.TutorialActive, gameObject);
            var frameAnim = go.GetComponent<FrameAnim>();
            
            frameAnim.Init(Vector3.zero);
        }
    }
    /********************** Event Handlers END ********************/

    /******************** Status START ********************/
    private ActSkillStatus GetSkillStatus()
    {
        // 단계를 확인하여 상태 결정
        ActSkillStatus skillStatus = ActSkillStatus.PossibleToUse;

        // Any remaining time wins over cash, so a running skill reports InUse whatever the
        // balance.
        if (_remainTime > 0)
        {
            skillStatus = ActSkillStatus.InUse;
        }
        else if(_useCost > ClCtrl.Instance.GetCash() && _actSkillType != ActSkillType.AutoPunch && _actSkillType != ActSkillType.MadnessMode)  // 돈이 부족하다면 => 사용 불가능 상태로 변경 (한번사용시 PlusSave 표시 x)
        {
            // AutoPunch and MadnessMode never become ImpossibleToUse, because their purchase popup
            // can also take a video instead of cash.
            skillStatus = ActSkillStatus.ImpossibleToUse;
        }

        return skillStatus;
    }

    private void StatusChange(ActSkillStatus newStatus)
    {
        // A call with the current status does nothing, so the views and the ClCtrl flag are not
        // touched again.
        if (_actSkillStatus != newStatus)   // 현재 상태와 새로운 상태에 변화가 있을 때만 갱신
        {
            if (newStatus == ActSkillStatus.InUse)  // 스킬 사용중으로 상태 변환
            {
                _waitUi._widgetList.Change(true);
                UpdateUiOfRemainTime();

                ClCtrl.Instance.SetActSkillStatus(_actSkillType, true);

                NGUITools.SetActive(_waitUi._rootGo, false);
                NGUITools.SetActive(_skillUseUi._rootGo, true);
                
                // This guard keeps a single countdown; two coroutines would remove two seconds
                // every second.
                if (_skillTimeReduce == null)
                {
                    _skillTimeReduce = StartCoroutine(SkillTimeReduce());
                }
            }
            else if (newStatus == ActSkillStatus.PossibleToUse) // 스킬 사용 가능 상태로 변환
            {
                _waitUi._widgetList.Change(true);
                ClCtrl.Instance.SetActSkillStatus(_actSkillType, false);

                NGUITools.SetActive(_waitUi._rootGo, true);
                NGUITools.SetActive(_skillUseUi._rootGo, false);
            }
            else if (newStatus == ActSkillStatus.ImpossibleToUse)   // 스킬 사용 불가능 상태로 변환
            {
                // Change(false) is the only difference from PossibleToUse and marks the wait
                // widgets as unaffordable.
                _waitUi._widgetList.Change(false);
                ClCtrl.Instance.SetActSkillStatus(_actSkillType, false);

                NGUITools.SetActive(_waitUi._rootGo, true);
                NGUITools.SetActive(_skillUseUi._rootGo, false);
            }

            _actSkillStatus = newStatus;

            UpdateUiOfRemainTime();
        }
    }
    /******************** Status END ********************/

    /******************** Update UI START ********************/
    private void UpdateUi()
    {
        // Example: with _useCost 5 and _skillTime 60, the buttons read 5, 50 and 500 cash for 60,
        // 600 and 6000 seconds, matching the counts that SkillTimePlus uses.
        _waitUi._costLb.text = _useCost.ToString();

        _skillUseUi._baseCostLb.text = _useCost.ToString();
        _skillUseUi._x10CostLb.text = (_useCost * 10).ToString();
        _skillUseUi._x100CostLb.text = (_useCost * 100).ToString();

        _skillUseUi._basePlusTimeLb.text = CapDbMgr.GetCap("value_plus", ViewFunc.GetMinuteSecondFormat(_skillTime));
        _skillUseUi._x10PlusTimeLb.text = CapDbMgr.GetCap("value_plus", ViewFunc.GetMinuteSecondFormat(_skillTime * 10));
        _skillUseUi._x100PlusTimeLb.text = CapDbMgr.GetCap("value_plus", ViewFunc.GetMinuteSecondFormat(_skillTime * 100));
    }

    private void UpdateUiOfRemainTime()
    {
        _skillUseUi._remainTimeLb.text = ViewFunc.GetMinuteSecondFormat(_remainTime);

        ClCtrl.Instance.SetActSkillRemainTime(_actSkillType, _remainTime);
    }

    private IEnumerator SkillTimeReduce()
    {
        do
        {
            yield return new WaitForSeconds(1f);

            _remainTime--;

            UpdateUiOfRemainTime();

            // Time bought after this point does not replay the ending animation until the next
            // run.
            if (!_isEndAnim && _remainTime <= 3)
            {
                _isEndAnim = true;
                _animation.Play();
            }
        } while (_remainTime > 0);

        _isEndAnim = false;
        // Cleared before StatusChange so a later switch to InUse can start a fresh countdown.
        _skillTimeReduce = null;

        // At zero the status falls back to PossibleToUse or ImpossibleToUse, depending on cash.
        StatusChange(GetSkillStatus());
    }
    /******************** Update UI END ********************/

    /******************** On Click Buttons START ********************/
    // 스킬 사용
    public void OnClickSkillUse()
    {
        // The status is recomputed here, so a click while the skill runs or while cash is short
        // does nothing.
        var skillStatus = GetSkillStatus();

        if (skillStatus == ActSkillStatus.PossibleToUse)
        {
            // These two types open a popup. On the Cash result the skill is used at once; any
            // other result plays a video and uses the skill when the video finishes.
            if (_actSkillType == ActSkillType.AutoPunch || _actSkillType == ActSkillType.MadnessMode)
            {
                PopUpMgr.Instance.SendToPopUp(
                    PopUpId.AutoSkillBuyPopUp,
                    new AutoSkillBuyPopUpData(_skillTime, _useCost, _actSkillType, SkillBuyCallBackResult =>
                        {
                            if (SkillBuyCallBackResult == SkillBuyCallBackResult.Cash)
                            {
                                SkillUseProcess();
                            }
                            else
                            {
                                Day7VideoAdManager.Instance.ShowVideoAd(Day7VideoAdFinished);
                            }
                        }
                    )
                );
            }
            else
            {
            // The other types pay _useCost here, before the use starts.
            ClCtrl.Instance.CashChange(-_useCost);
                SkillUseProcess();
            }
        }
    }

    public void Day7VideoAdFinished()
    {
        SkillUseProcess();

        // 어드훅 컨트롤 데이터 전송
        var cashUseType = _actSkillType != ActSkillType.AutoPunch ? CashUseType.UseCharActSkillTVCashAdx1 : CashUseType.UseAutoSkillTVCashAdx1;
        // Maps AutoPunch to UseAutoSkillTVCashAdx1 and every other type, MadnessMode included, to
        // UseCharActSkillTVCashAdx1.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_3, cashUseType.ToString());
    }

    private void SkillUseProcess()
    {
        // A fresh use replaces any leftover time with one base duration instead of adding to it.
        _remainTime = _skillTime;

        StatusChange(ActSkillStatus.InUse);

        SkillShowSoundCheck();
        SkillPlusShow();

        // Character skills report a count of 1, while AutoPunch and MadnessMode report the cost,
        // for example 30 when _useCost is 30.
        int cashUseCnt = _actSkillType != ActSkillType.AutoPunch && _actSkillType != ActSkillType.MadnessMode ? 1 : _useCost;
        ClCtrl.Instance.ActSkillUseCntUp(_actSkillType, cashUseCnt);
    }

    // 스킬 절약 버튼 클릭시
    public void OnClickSkillPlus()  // 절약 버튼을 클릭할때 UI 제어
    {
        // A click on the open panel closes it and cancels its timer; a click on the closed panel
        // opens it.
        bool isActive = _skillUseUi._timePlusGo.gameObject.activeSelf;

        if (isActive)
        {
            if (_skillPlusCor != null)
            {
                StopCoroutine(_skillPlusCor);
                _skillPlusCor = null;
            }

            NGUITools.SetActive(_skillUseUi._timePlusGo, false);
        }
        else
        {
            SkillPlusShow();
        }
    }

    private void SkillPlusShow()    // 절약 버튼 UI 제어
    {
        NGUITools.SetActive(_skillUseUi._timePlusGo, true);

        if (_skillPlusCor != null)
        {
            // Restarting the timer keeps the panel open for three seconds after the last purchase.
            StopCoroutine(_skillPlusCor);
        }

        _skillPlusCor = StartCoroutine(SkillPlusUiCor());
    }

    public void OnClickSkillSaveOfBase()
    {
        SkillTimePlus(1);
    }

    public void OnClickSkillSaveOfx10()
    {
        SkillTimePlus(10);
    }

    public void OnClickSkillSaveOfx100()
    {
        SkillTimePlus(100);
    }

    private void SkillTimePlus(int count)   // 스킬 절약 실행
    {
        // Example: _useCost 5, _skillTime 60 and count 10 charge 50 cash for 600 extra seconds.
        // With less than 50 cash, only a toast appears.
        int useCost = _useCost * count;
        int plusTime = _skillTime * count;
        
        if (useCost > ClCtrl.Instance.GetCash())
        {
            PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("not_enough_cash"), ToastStatus.Negative);
        }
        else
        {
            // The bought time is added to what is left, and the running coroutine counts it down.
            _remainTime += plusTime;

            ClCtrl.Instance.CashChange(-useCost);

            UpdateUiOfRemainTime();

            SkillPlusShow();    // 절약 마우스 커서 상호작용

            // Character skills report the count (10 here), while AutoPunch and MadnessMode report
            // the cash spent (50).
            int cashUseCnt = _actSkillType != ActSkillType.AutoPunch && _actSkillType != ActSkillType.MadnessMode ? count : useCost;
            ClCtrl.Instance.ActSkillUseCntUp(_actSkillType, cashUseCnt);

            // 어드훅 컨트롤 데이터 전송
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_3, GetCashUseType(count).ToString());
        }
    }

    private CashUseType GetCashUseType(int count)
    {
        // For every skill type, counts other than 1, 10 and 100 keep the default
        // UseCharActSkillx1.
        CashUseType type = CashUseType.UseCharActSkillx1;

        if (_actSkillType == ActSkillType.MadnessMode)
        {
            if (count == 1)         type = CashUseType.UseMadnessSkillx1;
            else if (count == 10)   type = CashUseType.UseMadnessSkillx10;
            else if (count == 100)  type = CashUseType.UseMadnessSkillx100;
        }
        else if (_actSkillType == ActSkillType.AutoPunch)
        {
            if (count == 1)         type = CashUseType.UseAutoSkillx1;
            else if (count == 10)   type = CashUseType.UseAutoSkillx10;
            else if (count == 100)  type = CashUseType.UseAutoSkillx100;
        }
        else
        {
            if (count == 1)         type = CashUseType.UseCharActSkillx1;
            else if (count == 10)   type = CashUseType.UseCharActSkillx10;
            else if (count == 100)  type = CashUseType.UseCharActSkillx100;
        }

        return type;
    }
    /********************* On Click Buttons END *********************/

    /********************* Coroutine START *********************/
    private IEnumerator SkillPlusUiCor()    // 스킬 절약 버튼 UI 출력 코루틴
    {
        yield return new WaitForSeconds(3f);

        NGUITools.SetActive(_skillUseUi._timePlusGo, false);
    }
    /********************* Coroutine END *********************/

    private void SkillShowSoundCheck()
    {
        ActSkillDbData actSkillDbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(_uiData._actSkillId);

        // Only ShadowPunch plays a sound when used.
        if (actSkillDbData.SkillType == ActSkillType.ShadowPunch)  // 스킬이 쉐도우 펀치일 때만 실행
        {
            SoundMgr.Instance.PlaySound("CharSkillJelly");
        }
    }
}
