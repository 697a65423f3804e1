/*
 * Inspector-set id with icon and background sprites and an indicator object.
 */
using UnityEngine;

[System.Serializable]
public class EnhanceCharSelect
{
	public int _id;
	public UISprite _iconSp;
	public UISprite _backSp;
	public GameObject _indicatorGo;
}
