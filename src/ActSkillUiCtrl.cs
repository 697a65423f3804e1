/*
 * Builds and lays out the active-skill buttons: one for each character whose skill ClCtrl reports
 * as usable, plus MadnessMode and AutoPunch when they are usable. Init and ChangeStatus both count
 * the usable buttons to pick a layout from _posInfo. They then place character skills in order,
 * MadnessMode next and AutoPunch last. Init creates each button, while ChangeStatus creates only
 * those not yet in _itemCtrlList, matched by skill id, and moves the rest to their new slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActSkillUiCtrl : UiCtrl
{
    /// <summary>
    /// Layouts are indexed by button count minus one, so layout k needs at least k+1 positions.
    /// </summary>
    public ActSkillPosData[] _posInfo;

    /// <summary>
    /// Every created button, searched by skill id so that ChangeStatus can reuse it.
    /// </summary>
    private List<ActSkillItemUiCtrl> _itemCtrlList = new List<ActSkillItemUiCtrl>();

    public override void Init()
    {
        List<Character> charList = ClCtrl.Instance.GetCharList();

        // 리스트 정렬
        charList.Sort((Character left, Character right) =>
        {
            // Ascending id order decides which character skill gets which slot.
            if (left.id < right.id)
                return -1;

            if (left.id > right.id)
                return 1;

            return 0;
        });

        // 카드 갯수로 위치 결정
        int posInfoIdx = -1;
        // posInfoIdx starts at -1 and gains one per usable button, so it ends as the count minus
        // one. For example, two usable character skills plus MadnessMode and AutoPunch give 3,
        // which picks the four-slot layout _posInfo[3].
        for (int i = 0; i < charList.Count; i++)
        {
            var actSkillDbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(DbSingleton<CharDbMgr>.Instance.GetDbData(charList[i].id).actSkillId);

            var isUsePossibleActSkill = ClCtrl.Instance.IsUsePossibleActSkill(actSkillDbData.SkillType);

            posInfoIdx = isUsePossibleActSkill ? posInfoIdx + 1 : posInfoIdx;
        }

        if (ClCtrl.Instance.IsUsePossibleActSkill(ActSkillType.MadnessMode))
            ++posInfoIdx;

        if (ClCtrl.Instance.IsUsePossibleActSkill(ActSkillType.AutoPunch))
            ++posInfoIdx;

        // 스킬 배치
        int usePossibleSkillCnt = 0;
        for (int i = 0; i < charList.Count; i++)
        {
            CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(charList[i].id);
            ActSkillDbData actSkillDbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(charDbData.actSkillId);

            Boolean isUsePossibleActSkill = ClCtrl.Instance.IsUsePossibleActSkill(actSkillDbData.SkillType);

            if (isUsePossibleActSkill)
            {
                // Character skills fill slots 0, 1 and onward in sorted order, using the level
                // stored on the character.
                CreateActSkillItem(charDbData.actSkillId, charList[i].actSkillLv, _posInfo[posInfoIdx]._itemPos[usePossibleSkillCnt]);
                ++usePossibleSkillCnt;
            }
        }

        // 광기모드 배치
        if (ClCtrl.Instance.IsUsePossibleActSkill(ActSkillType.MadnessMode))
        {
            int actSkillId = SettingMgr.Instance._settingData._dataInfo._actSkillMadnessId;
            int actSkillLv = ClCtrl.Instance.GetMadnessSkillLv();
            // MadnessMode takes the slot before AutoPunch, or the last slot while AutoPunch is
            // locked.
            int posIdx = ClCtrl.Instance.IsUsePossibleActSkill(ActSkillType.AutoPunch) ? posInfoIdx - 1 : posInfoIdx;

            // In the four-button example MadnessMode takes slot 2. With AutoPunch locked, three
            // buttons give posInfoIdx 2 and MadnessMode still takes slot 2, now of _posInfo[2].
            CreateActSkillItem(actSkillId, actSkillLv, _posInfo[posInfoIdx]._itemPos[posIdx]);
        }

        // 오토 펀치 배치
        if (ClCtrl.Instance.IsUsePossibleActSkill(ActSkillType.AutoPunch))
        {
            int actSkillId = SettingMgr.Instance._settingData._dataInfo._actSkillAutoPunchId;
            int actSkillLv = ClCtrl.Instance.GetAutoPunchLv();
            // AutoPunch takes the last slot, whose index equals the layout index.
            int posIdx = posInfoIdx;

            CreateActSkillItem(actSkillId, actSkillLv, _posInfo[posInfoIdx]._itemPos[posIdx]);
        }
    }

    public void ChangeStatus()
    {
        // Uses the same slot computation as Init, so existing buttons land where a fresh Init
        // would put them.
        List<Character> charList = ClCtrl.Instance.GetCharList();

        // 카드 갯수로 위치 결정
        int posInfoIdx = -1;
        for (int i = 0; i < charList.Count; i++)
        {
            var actSkillDbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(DbSingleton<CharDbMgr>.Instance.GetDbData(charList[i].id).actSkillId);

            var isUsePossibleActSkill = ClCtrl.Instance.IsUsePossibleActSkill(actSkillDbData.SkillType);

            posInfoIdx = isUsePossibleActSkill ? posInfoIdx + 1 : posInfoIdx;
        }

        if (ClCtrl.Instance.IsUsePossibleActSkill(ActSkillType.MadnessMode))
            ++posInfoIdx;

        if (ClCtrl.Instance.IsUsePossibleActSkill(ActSkillType.AutoPunch))
            ++posInfoIdx;
        
        // 스킬 배치
        int usePossibleSkillCnt = 0;
        for (int i = 0; i < charList.Count; i++)
        {
            CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(charList[i].id);
            ActSkillItemUiCtrl actSkillItemUiCtrl = GetActSkillItemCtrlById(charDbData.actSkillId);

            ActSkillDbData actSkillDbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(charDbData.actSkillId);

            Boolean isUsePossibleActSkill = ClCtrl.Instance.IsUsePossibleActSkill(actSkillDbData.SkillType);

            if (isUsePossibleActSkill)
            {
                // A skill that became usable after Init gets a new button, while an existing
                // button is only moved.
                if (actSkillItemUiCtrl == null)
                {
                    CreateActSkillItem(charDbData.actSkillId, charList[i].actSkillLv, _posInfo[posInfoIdx]._itemPos[usePossibleSkillCnt]);
                }
                else
                {
                    actSkillItemUiCtrl.transform.localPosition = _posInfo[posInfoIdx]._itemPos[usePossibleSkillCnt];
                }

                ++usePossibleSkillCnt;
            }
        }

        // 광기모드 배치
        if (ClCtrl.Instance.IsUsePossibleActSkill(ActSkillType.MadnessMode))
        {
            int actSkillId = SettingMgr.Instance._settingData._dataInfo._actSkillMadnessId;
            int actSkillLv = ClCtrl.Instance.GetMadnessSkillLv();
            int posIdx = ClCtrl.Instance.IsUsePossibleActSkill(ActSkillType.AutoPunch) ? posInfoIdx - 1 : posInfoIdx;
            
            ActSkillItemUiCtrl actSkillItemUiCtrl = GetActSkillItemCtrlById(actSkillId);
            if (actSkillItemUiCtrl == null)
            {
                CreateActSkillItem(actSkillId, actSkillLv, _posInfo[posInfoIdx]._itemPos[posIdx]);
            }
            else
            {
                actSkillItemUiCtrl.transform.localPosition = _posInfo[posInfoIdx]._itemPos[posIdx];
            }
        }

        // 오토 펀치 배치
        if (ClCtrl.Instance.IsUsePossibleActSkill(ActSkillType.AutoPunch))
        {
            int actSkillId = SettingMgr.Instance._settingData._dataInfo._actSkillAutoPunchId;
            int actSkillLv = ClCtrl.Instance.GetAutoPunchLv();
            int posIdx = posInfoIdx;
            
            ActSkillItemUiCtrl actSkillItemUiCtrl = GetActSkillItemCtrlById(actSkillId);
            if (actSkillItemUiCtrl == null)
            {
                CreateActSkillItem(actSkillId, actSkillLv, _posInfo[posInfoIdx]._itemPos[posIdx]);
            }
            else
            {
                actSkillItemUiCtrl.transform.localPosition = _posInfo[posInfoIdx]._itemPos[posIdx];
            }
        }
    }

    // 스킬 아이템 생성
    private void CreateActSkillItem(int actSkillId, int actSkillLv, Vector3 pos)
    {
        // 데이터 생성
        var actSkillItemUiData = new ActSkillItemUiData(actSkillId, actSkillLv);

        // 오브젝트 생성, 위치 값 초기화
        GameObject go = PrefabFunc.InstantiatePrefab(GetActSkillItemUiId(actSkillId), gameObject);
        // The prefab needs an ActSkillItemUiCtrl component, because Activate is called on it right
        // away.
        var actSkillItemCtrl = go.GetComponent<ActSkillItemUiCtrl>();

        go.transform.localPosition = pos;

        // 초기화
        actSkillItemCtrl.Activate(actSkillItemUiData);

        // 리스트에 추가
        _itemCtrlList.Add(actSkillItemCtrl);
    }

    // ActId로 ActSkillItemUiCtrl 찾기 (동적 ui 변경용)
    private ActSkillItemUiCtrl GetActSkillItemCtrlById(int actSkillId)
    {
        // Linear search that returns the first button with this id, or null, which ChangeStatus
        // treats as not yet created.
        for (int i = 0; i < _itemCtrlList.Count; ++i)
        {
            if (_itemCtrlList[i].GetActSkillId() == actSkillId)
            {
                return _itemCtrlList[i];
            }
        }

        return null;
    }

    // 액트스킬 타입으로 UIId 구하기 (1회성, 무한 구분)
    private UiId GetActSkillItemUiId(int actSkillId)
    {
        var dbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(actSkillId);

        // Fire Punch uses the one time button; every other type uses the timed button.
        if (dbData.SkillType == ActSkillType.FirePunch)
            return UiId.ActSkillOnceUi;

        return UiId.ActSkillSaveTimeUi;
    }
}

[Serializable]
public class ActSkillPosData
{
    /// <summary>
    /// Local positions for each slot, indexed by placement order.
    /// </summary>
    public Vector3[] _itemPos;
}
