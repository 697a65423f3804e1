/// <summary>
/// Opens the shop on a tab.
/// </summary>
public class ShopUiData : IUiData
{
    public ShopTap _tap { get; private set; }

    public ShopUiData(ShopTap tap)
    {
        _tap = tap;
    }
}
