/*
 * Serializable holder classes that keep references to battle-screen UI objects. WidgetSupport
 * tints a group of widgets and switches their colliders on or off together. The other three
 * classes carry no logic: they group the character HP and groggy sliders, the bottom-bar buttons
 * and indicators, and the root objects with character and sandbag position arrays.
 */
using System;
using UnityEngine;

[Serializable]
public class WidgetSupport
{
    public UIWidget[] _changeWidget = null;
    public Collider[] _colliderList = null;

    public WidgetSupport()
    {

    }

    /// <summary>
    /// Picks the enable or disable color from SettingMgr's color data and paints every widget with
    /// it. It then switches each collider to match. Both arrays must be assigned. Widget entries
    /// get no null check, while null collider entries are skipped.
    /// </summary>
    public void Change(bool isEnable)
    {
        Color changeColor = isEnable ? SettingMgr.Instance._colorData._widgetEnableColor : SettingMgr.Instance._colorData._widgetDisableColor;

        for (int i = 0; i < _changeWidget.Length; i++)
        {
            _changeWidget[i].color = changeColor;
        }

        for (int i = 0; i < _colliderList.Length; i++)
        {
            if(_colliderList[i] != null)
            {
                _colliderList[i].enabled = isEnable;
            }
        }
    }
}

[Serializable]
public class CharHpSlider
{
    public GameObject _rootObject = null;
    public UISprite _charIconSp = null;
    public UISlider _hpSlider = null;
    public UISlider _groggySlider = null;

    public CharHpSlider()
    {

    }
}

[Serializable]
public class BattleMainBottomUi
{
    public GameObject _charBtn = null;
    public GameObject _sandbagBtn = null;
    public GameObject _pvpBtn = null;
    public GameObject _charIndicator = null;
    public GameObject _sandbagIndicator = null;
    public GameObject _itemIndicator = null;
    public GameObject _missionIndicator = null;
    public GameObject _pvpIndicator = null;

    public WidgetSupport _sandbagWidget = null;
    public WidgetSupport _pvpWidget = null;

    public BattleMainBottomUi()
    {

    }
}

[Serializable]
public class BattleMainUi
{
    public GameObject _userRoot = null;
    public GameObject _dropBoxRoot = null;
    public GameObject _actSkillUiRoot = null;
    public Vector3[] _charPosInfo = null;
    public Vector3[] _sandbagPosInfo = null;
    public CharHpSlider[] _charHpSlider = null;

    public BattleMainUi()
    {

    }
}
