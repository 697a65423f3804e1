/*
 * Inspector-set references for one enhance button: its root, enable widget and labels.
 */
using UnityEngine;

[System.Serializable]
public class EnhanceCharItemUiBtn
{
	public GameObject _btnRoot;
	public WidgetSupport _widgetSupport;
	public UILabel _titleLb;
	public UILabel _descLb;
	public UILabel _costLb;
	public UILabel _increaseStatLb;
}
