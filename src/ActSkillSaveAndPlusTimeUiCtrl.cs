/*
 * Serializable groups of inspector references for a skill panel: a waiting view with a cost label,
 * and a skill-use view with a remaining-time label and paired cost and added-time labels for the
 * base, x10 and x100 steps.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ActSkillSaveTimeWaitUi {
    public GameObject _rootGo = null;
    public UILabel _costLb = null;
    public WidgetSupport _widgetList = null;
}

[System.Serializable]
public class ActSkillSaveTimeSkillUseUi {
    public GameObject _rootGo = null;
    public GameObject _timePlusGo = null;
    public UILabel _remainTimeLb = null;
    public UILabel _baseCostLb = null;
    public UILabel _basePlusTimeLb = null;
    public UILabel _x10CostLb = null;
    public UILabel _x10PlusTimeLb = null;
    public UILabel _x100CostLb = null;
    public UILabel _x100PlusTimeLb = null;
}
