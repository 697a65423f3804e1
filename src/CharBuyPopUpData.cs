/// <summary>
/// Holds the character id to buy and the callback run after a successful purchase.
/// </summary>
public class CharBuyPopUpData : PopUpData
{
    public CharBuyPopUpData(int charId, EventDelegate.Callback cb)
    {
        _charId = charId;
        _cb = cb;
    }
    
    public int _charId { get; private set; }
    public EventDelegate.Callback _cb { get; private set; }
}
