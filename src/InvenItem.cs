/*
 * Serves as the saved container for the list of inventory items.
 */
using System.Collections.Generic;

public class InvenItem
{
	public List<Item> _itemList = new List<Item>();
}
