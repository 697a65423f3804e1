/*
 * Holds the serialized NGUI labels, background sprite and start button for a challenge battle
 * screen.
 */
using UnityEngine;

[System.Serializable]
public class ChallengeBattleBaseUi
{
    //==============================

    public UILabel _areaNameLb;
    public UILabel _roundNameLb;
    public UISprite _backSp;
    public GameObject _startBtnGo;
}
