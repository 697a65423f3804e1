/*
 * Holds the list of item ids obtained from an item box.
 */
using System.Collections.Generic;

public class ItemBoxBuyResultPopUpData : PopUpData
{
    public ItemBoxBuyResultPopUpData(List<int> itemList)
    {
        _itemList = itemList;
    }

    public List<int> _itemList { get; private set; }
}
