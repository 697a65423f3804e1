/// <summary>
/// Holds the character id, the skin to buy and the callback run after a successful purchase.
/// </summary>
public class CharSkinBuyPopUpData : PopUpData
{
    public CharSkinBuyPopUpData(int charId, CharSkin buySkin, EventDelegate.Callback cb)
    {
        _charId = charId;
        _buySkin = buySkin;
        _cb = cb;
    }
    
    public int _charId { get; private set; }
    public CharSkin _buySkin { get; private set; }
    public EventDelegate.Callback _cb { get; private set; }
}
