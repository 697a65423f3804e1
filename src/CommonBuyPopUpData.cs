/// <summary>
/// Holds price, name and description as public fields, and the purchase callback as a read-only
/// property.
/// </summary>
public class CommonBuyPopUpData : PopUpData
{
    public int _cash;
    public string _name;
    public string _desc;
    
    public CommonBuyPopUpData(int cash, string name, string desc, EventDelegate.Callback buyCb)
    {
        _cash = cash;
        _name = name;
        _desc = desc;
        
        _buyCb = buyCb;
    }
    
    public EventDelegate.Callback _buyCb { get; private set; }
}
