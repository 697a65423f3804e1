/*
 * Carries a fighter's setup inputs and the result of one attack as small objects whose values are
 * fixed at construction, since every setter is private.
 */
using UnityEngine;

public class ChallengeCharCtrlData
{
    public ChallengeCharCtrlData(PartySide side, PvPCharacter pvpChar, UISlider hpSlider, int sortingOrder, 
        ChallengeCharAtkCallBack atkCb, ChallengeCharDieCallBack dieCb)
    {
        _side = side;
        _pvpChar = pvpChar;
        _hpSlider = hpSlider;
        _sortingOrder = sortingOrder;
        _atkCb = atkCb;
        _dieCb = dieCb;
    }

    public PartySide _side { get; private set; }
    public PvPCharacter _pvpChar { get; private set; }
    public UISlider _hpSlider { get; private set; }
    public int _sortingOrder { get; private set; }
    /// <summary>
    /// ChallengeCharCtrl passes each attack's data to _atkCb and passes itself to _dieCb on the hit
    /// that empties its HP.
    /// </summary>
    public ChallengeCharAtkCallBack _atkCb { get; private set; }
    public ChallengeCharDieCallBack _dieCb { get; private set; }
}

public class ChallengeCharAtkData
{
    public ChallengeCharAtkData(PartySide side, AtkType atkType, int damage)
    {
        _side = side;
        _atkType = atkType;
        _damage = damage;
    }

    public PartySide _side { get; private set; }
    public AtkType _atkType { get; private set; }
    /// <summary>
    /// Any critical bonus is already added, so the receiver subtracts this value as is.
    /// </summary>
    public int _damage { get; private set; }
}
