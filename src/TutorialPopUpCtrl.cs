/*
 * Shows queued tutorials one after another. AddList enqueues ids and starts only when idle.
 * UpdateUi dequeues the next id: an entry with no popup type sends its action event and moves on
 * at once, while any other fills one of the serialized layouts and shows its buttons after a
 * delay. Confirm sends the action event and advances, and Cancel only advances. When the queue
 * runs dry, the popup returns to idle, hides every layout, and sends an active event for each
 * collected id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector references for one tutorial layout; which layout is used comes from the popup type.
/// </summary>
[System.Serializable]
public class TutorialPopUp {
    public GameObject _rootGo = null;
    public GameObject _btnRootGo = null;
    [Header("---Tutorial Script---")]
    public UILabel _titleLb = null;
    public UILabel _descLb = null;
    public UILabel _iconLb = null;
    public UISprite _descSp = null;
    public UISprite _iconSp = null;
}

public class TutorialPopUpCtrl : PopUpCtrl {
    [SerializeField]
    public float _btnShowDelaySec;

    [Header("---TutorialAssets---")]
    [SerializeField]
    public TutorialPopUp[] _tutorialPopUp;

    /// <summary>
    /// Tutorial ids waiting to be shown, in arrival order.
    /// </summary>
    private Queue<int> _tutorialList = new Queue<int>();

    /// <summary>
    /// Ids whose ActiveType is set; their active events are held back until the whole queue has
    /// been shown.
    /// </summary>
    private List<int> _activeList = new List<int>();

    /// <summary>
    /// The id on screen, or -1 when idle; AddList starts showing only at -1.
    /// </summary>
    private int _nowId = -1;

    public override void Init() {
        for(int i = 0; i < _tutorialPopUp.Length; i++) {
            NGUITools.SetActive(_tutorialPopUp[i]._rootGo, false);
        }
    }

    public void AddList(List<int> list) {
        for(int i = 0; i < list.Count; i++) {
            _tutorialList.Enqueue(list[i]);
        }
        if(_nowId == -1) {
            UpdateUi();
        }
    }

    private void UpdateUi() {
        // Called only with a non-empty queue: NextCheck checks it, and AddList gets only the
        // non-empty lists that TutorialMgr hands on.
        _nowId = _tutorialList.Dequeue();
        TutorialDbData dbData = DbSingleton<TutorialDbMgr>.Instance.GetDbData(_nowId);
        if(dbData.ActiveType != TutorialActiveType.None) {
            _activeList.Add(_nowId);
        }
        // Entries with no popup chain through NextCheck back into UpdateUi, so a run of them is
        // processed in one call.
        if(dbData.PopUpType == TutorialPopUpType.None) {
            LvEventMgr.SendTutorialActionEvent(new LvEventMgr.TutorialActionEventArgs(dbData.id));
            NextCheck();
        } else {
            TutorialPopUp tpu = GetTutorialPopUp(dbData.PopUpType);
            tpu._titleLb.text = CapDbMgr.GetCap(dbData.titleCapId);
            tpu._descLb.text = CapDbMgr.GetCap(dbData.descCapId);

            // "none" in the table marks an absent sprite or caption. Null is checked only on the
            // hiding branch, so a layout whose entry names a sprite must have that sprite
            // assigned.
            if(!dbData.descSpName.Equals("none")) {
                tpu._descSp.spriteName = dbData.descSpName;
                tpu._descSp.MakePixelPerfect();
                NGUITools.SetActive(tpu._descSp.gameObject, true);
            } else {
                if(tpu._descSp != null) {
                    NGUITools.SetActive(tpu._descSp.gameObject, false);
                }
            }

            if(!dbData.iconSpName.Equals("none")) {
                tpu._iconSp.spriteName = dbData.iconSpName;
                tpu._iconSp.MakePixelPerfect();
                NGUITools.SetActive(tpu._iconSp.gameObject, true);
            } else {
                if(tpu._iconSp != null) {
                    NGUITools.SetActive(tpu._iconSp.gameObject, false);
                }
            }

            if(!dbData.iconCapId.Equals("none")) {
                tpu._iconLb.text = CapDbMgr.GetCap(dbData.iconCapId);
                NGUITools.SetActive(tpu._iconLb.gameObject, true);
            } else {
                if(tpu._iconLb != null) {
                    NGUITools.SetActive(tpu._iconLb.gameObject, false);
                }
            }

            NGUITools.SetActive(tpu._rootGo, true);
            // The buttons stay hidden for _btnShowDelaySec after the layout appears.
            StartCoroutine(BtnShowDelay(tpu._btnRootGo));
        }
    }

    public void OnClickConfirm() {
        LvEventMgr.SendTutorialActionEvent(new LvEventMgr.TutorialActionEventArgs(_nowId));
        NextCheck();
    }

    public void OnClickCancel() {
        NextCheck();
    }

    private TutorialPopUp GetTutorialPopUp(TutorialPopUpType popUpType) {
        for(int i = 0; i < _tutorialPopUp.Length; i++) {
            NGUITools.SetActive(_tutorialPopUp[i]._rootGo, false);
        }
        // PopUp1 to PopUp6 map to indices 0 to 5, and any other type falls back to 0, so the array
        // needs six entries for PopUp6.
        int typeTutorialPopUpIdx = 0;
        switch(popUpType) {
            case TutorialPopUpType.PopUp1:
                typeTutorialPopUpIdx = 0;
                break;
            case TutorialPopUpType.PopUp2:
                typeTutorialPopUpIdx = 1;
                break;
            case TutorialPopUpType.PopUp3:
                typeTutorialPopUpIdx = 2;
                break;
            case TutorialPopUpType.PopUp4:
                typeTutorialPopUpIdx = 3;
                break;
            case TutorialPopUpType.PopUp5:
                typeTutorialPopUpIdx = 4;
                break;
			case TutorialPopUpType.PopUp6:
				typeTutorialPopUpIdx = 5;
				break;
        }
        return _tutorialPopUp[typeTutorialPopUpIdx];
    }

    private void NextCheck() {
        if(0 < _tutorialList.Count) {
            UpdateUi();
        } else {
            _nowId = -1;
            for(int i = 0; i < _tutorialPopUp.Length; i++) {
                NGUITools.SetActive(_tutorialPopUp[i]._rootGo, false);
            }
            // Active events go out only once the whole queue has been shown, in the order the ids
            // were shown.
            for(int i = 0; i < _activeList.Count; i++) {
                LvEventMgr.SendTutorialActiveEvent(new LvEventMgr.TutorialActiveEventArgs(_activeList[i]));
            }
            _activeList.Clear();
        }
    }

    private IEnumerator BtnShowDelay(GameObject btnGo) {
        NGUITools.SetActive(btnGo, false);
        yield return new WaitForSeconds(_btnShowDelaySec);
        NGUITools.SetActive(btnGo, true);
    }
}
