/*
 * Holds the buy-panel widgets for a character not yet owned, plus the runtime preview controller
 * and selected skin index, which are kept out of serialization.
 */
using UnityEngine;

[System.Serializable]
public class EnhanceCharBuyView
{
	public GameObject _rootGo;
	public GameObject _meshRootGo;
	public UISprite[] _skinSelectBackSp;
	public GameObject[] _skinLockGo;
	public WidgetSupport _buyBtnWidget;
	public GameObject _effectRoot;
	public UILabel _nickNameLb;
	public UILabel _nameLb;
	public UILabel _descLb;
	public UILabel _actSkillNameLb;
	public UILabel _actSkillDescLb;
	public UILabel _buyCashLb;
	[System.NonSerialized]
	public CharUiCtrl _charUiCtrl;
	[System.NonSerialized]
	public int _skinSelectIdx;
}
