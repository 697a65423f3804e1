/// <summary>
/// Holds the shop row to display and the callback run once the box purchase animation ends.
/// </summary>
public class ItemBoxBuyPopUpData : PopUpData
{
    public ItemBoxBuyPopUpData(ShopDbData shopDbData, EventDelegate.Callback cb)
    {
        _shopDbData = shopDbData;
        _cb = cb;
    }
    
    public ShopDbData _shopDbData { get; private set; }
    public EventDelegate.Callback _cb { get; private set; }
}
