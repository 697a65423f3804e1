/*
 * Fills a scroll list with one item per MissionType value, ordered by progress with the last
 * mission of each chain at the end. The sort reads each mission's current state from ClCtrl and
 * its goal from MissionDbMgr. Each item prefab is then created under _itemRoot and given the
 * shared scroll view and its mission type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionPopUpCtrl : PopUpCtrl
{
    public UIScrollView _uiScrollView;
    public GameObject _itemRoot;
    
    public override void Activate(PopUpData popUpData)
    {
        CreateMissionItem();
    }
    
    void CreateMissionItem()
    {
        List<MissionType> missionTypeList = new List<MissionType>();
        foreach (MissionType type in Enum.GetValues(typeof(MissionType)))
        {
            missionTypeList.Add(type);
        }
        
        missionTypeList.Sort((left, right) =>
        {
            MissionData leftData = ClCtrl.Instance.GetMissionData(left);
            MissionDbData leftDbData = DbSingleton<MissionDbMgr>.Instance.GetDbData(left, leftData._id);
            MissionData rightData = ClCtrl.Instance.GetMissionData(right);
            MissionDbData rightDbData = DbSingleton<MissionDbMgr>.Instance.GetDbData(right, rightData._id);
            
            int leftProgressValue = ClCtrl.Instance.GetProgressValue(left);
            int rightProgressValue = ClCtrl.Instance.GetProgressValue(right);
            
            float leftRatio = (float)leftProgressValue / (float)leftDbData.goal;
            float rightRatio = (float)rightProgressValue / (float)rightDbData.goal;
            
            // A negative next id marks the last mission of a chain; such missions go after every
            // mission that still has a next one.
            bool isLeftEnd = leftDbData.nextMissionId < 0;
            bool isRightEnd = rightDbData.nextMissionId < 0;
            if (isLeftEnd != isRightEnd)
            {
                return isLeftEnd ? 1 : -1;
            }
            
            // Descending by progress ratio: a left of 30/100 against a right of 80/100 returns 1,
            // placing the 0.3 mission after the 0.8 one.
            return rightRatio.CompareTo(leftRatio);
        });
        
        for (int i = 0; i < missionTypeList.Count; ++i)
        {
            MissionPopUpItemData itemData = new MissionPopUpItemData(_uiScrollView, missionTypeList[i]);
            
            GameObject tabGo = PrefabFunc.InstantiatePrefab(PopUpId.MissionPopUpItem, _itemRoot);
            MissionPopUpItemCtrl missionPopUpItemCtrl = tabGo.GetComponent<MissionPopUpItemCtrl>();
            missionPopUpItemCtrl.Init(itemData);
        }
    }
}
