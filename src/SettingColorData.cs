/*
 * Serialized colours for enabled and disabled widgets and for heart changes, reached through
 * SettingMgr.
 */
using UnityEngine;

public class SettingColorData : MonoBehaviour
{
    public Color _widgetEnableColor;
    public Color _widgetDisableColor;
    public Color _heartPlusColor;
    public Color _heartMinusColor;
}
