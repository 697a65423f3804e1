/*
 * Drives one active-skill button with a cooldown. Activate reads the item data, derives the wait
 * time from the level table, and resumes any remaining time held by ClCtrl. A click first asks for
 * the character's state through an event callback, and unless the character is groggy it marks the
 * skill used, restarts the countdown and counts the use. A once-per-second coroutine lowers
 * _remainTime to zero and then re-enables the button. OnDestroy unsubscribes the tutorial handler
 * that InitValues added and writes the remaining seconds back through SetActSkillRemainTime, which
 * InitValues reads on the next activation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ActSkillOnceUiCtrl : ActSkillItemUiCtrl {
    [SerializeField]
    public WidgetSupport _widgetList = null;

    [SerializeField]
    public UILabel _statusLb = null;

    private ActSkillType _actSkillType;

    private int _skillWaitTime;

    /// <summary>
    /// Seconds left before the skill can be used again, shown on the status label while the skill
    /// is unusable.
    /// </summary>
    private long _remainTime;

    public override void Activate(IUiData uiData = null) {
        _uiData = uiData as ActSkillItemUiData;
        InitValues();
        UpdateUi();
    }

    private void OnDestroy() {
        LvEventMgr.HandleTutorialActiveEvent -= HandleTutorialActiveEvent;
        ClCtrl.Instance.SetActSkillRemainTime(_actSkillType, _remainTime);
    }

    private void InitValues() {
        LvEventMgr.HandleTutorialActiveEvent += HandleTutorialActiveEvent;
        ActSkillDbData dbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(_uiData._actSkillId);
        _actSkillType = dbData.SkillType;
        // Integer division truncates, so a padding value of 305 gives a wait of 30 seconds.
        _skillWaitTime = DbSingleton<LevelDbMgr>.Instance.GetPadding(dbData.lvId, _uiData._actSkillLv) / 10;
        _remainTime = ClCtrl.Instance.GetActSkillRemainTime(_actSkillType);
        // Clamps the stored time to the current wait. For example, a stored 50 with a wait of 30
        // becomes 30, and a stored 12 stays 12.
        _remainTime = _remainTime <= _skillWaitTime ? _remainTime : _skillWaitTime;
        // Any time left above zero means the button starts locked, and StatusChange then starts
        // the countdown coroutine.
        ActSkillStatus actSkillStatus = _remainTime > 0 ? ActSkillStatus.ImpossibleToUse : ActSkillStatus.PossibleToUse;
        StatusChange(actSkillStatus);
    }

    public void OnClickSkill() {
        LvEventMgr.ReqCharStatusEventArgs args = new LvEventMgr.ReqCharStatusEventArgs(_actSkillType);
        // The reply arrives through the callback, and only its character state decides whether the
        // skill fires.
        LvEventMgr.SendReqCharStatusEvent(args, new EventHandler(delegate (System.EventArgs resArgs) {
            LvEventMgr.ResCharStatusEventArgs eArgs = resArgs as LvEventMgr.ResCharStatusEventArgs;
            // A groggy character blocks the skill: no status change, no sound, no use count.
            if(eArgs._charState != CharState.Groggy) {
                ActSkillDbData dbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(_uiData._actSkillId);
                ClCtrl.Instance.SetActSkillStatus(dbData.SkillType, true);
                // Resets the countdown to the full wait before StatusChange, so the coroutine it
                // starts counts from the new value.
                _remainTime = _skillWaitTime;
                StatusChange(ActSkillStatus.ImpossibleToUse);
				SoundMgr.Instance.PlaySound("CharSkillK");
				ClCtrl.Instance.ActSkillUseCntUp(_actSkillType, 1);
			}
        }));
    }

    private void StatusChange(ActSkillStatus newStatus) {
        // Repeated calls with the current status do nothing, so a second countdown coroutine is
        // not started while one is running.
        if(_actSkillStatus != newStatus) {
            if(newStatus == ActSkillStatus.InUse) {

            } else if(newStatus == ActSkillStatus.PossibleToUse) {
                _widgetList.Change(true);
                
            } else if(newStatus == ActSkillStatus.ImpossibleToUse) {
                _widgetList.Change(false);
                StartCoroutine(WaitTimeReduce());
            }
            _actSkillStatus = newStatus;
            UpdateUi();
        }
    }

    private void UpdateUi() {
        if(_actSkillStatus == ActSkillStatus.InUse) {

        } else if(_actSkillStatus == ActSkillStatus.PossibleToUse) {
            _statusLb.text = CapDbMgr.GetCap("act_skill_use_possible");
        } else if(_actSkillStatus == ActSkillStatus.ImpossibleToUse) {
            // The caption receives the whole seconds left, for example 30, then 29 and so on each
            // second.
            _statusLb.text = CapDbMgr.GetCap("value_second", _remainTime);
        }
    }

    private IEnumerator WaitTimeReduce() {
        // The do-while waits a full second before the first decrement: with 1 second left it waits
        // once, reaches 0 and ends. StatusChange then returns the button to usable.
        do {
            yield return new WaitForSeconds(1f);
            _remainTime--;
            UpdateUi();
        } while(0 < _remainTime);
        StatusChange(ActSkillStatus.PossibleToUse);
    }

    private void HandleTutorialActiveEvent(System.EventArgs eventArgs) {
        int tutorialId = (eventArgs as LvEventMgr.TutorialActiveEventArgs)._tutorialId;
        TutorialDbData tutorial = DbSingleton<TutorialDbMgr>.Instance.GetDbData(tutorialId);
        // Reacts only to tutorials that target active skills and name this button's skill type,
        // and plays the tutorial effect on this object.
        if(tutorial.ActiveType == TutorialActiveType.ActSkill
            && tutorial.activeValue == (int)_actSkillType) {
            FrameAnim sfxGo = PrefabFunc.InstantiatePrefab(SfxId.TutorialActive, gameObject).GetComponent<FrameAnim>();
            sfxGo.Init(Vector3.zero);
        }
    }
}
