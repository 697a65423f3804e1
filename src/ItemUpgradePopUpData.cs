/// <summary>
/// Holds the item id to upgrade and the callback that performs the upgrade.
/// </summary>
public class ItemUpgradePopUpData : PopUpData
{
    public ItemUpgradePopUpData(int itemId, ItemUpgradeCallBack itemUpgradeCallBack)
    {
        _itemId = itemId;
        _itemUpgradeCallBack = itemUpgradeCallBack;
    }
    
    public int _itemId { get; private set; }
    public ItemUpgradeCallBack _itemUpgradeCallBack { get; private set; }
}
