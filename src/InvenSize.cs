/// <summary>
/// Stores an inventory size level for each item part, indexed by the part's enum value; a part
/// beyond the array reads as level 0 and cannot be raised.
/// </summary>
public class InvenSize
{
	//*******************
	// Variables
	//*******************
	public int[] _size;

	//*******************
	// Function
	//*******************
	public int GetInvenSizeLv(ItemParts itemParts)
	{
		int partNum = (int)itemParts;

		if(_size.Length > partNum)
		{
			return _size[partNum];
		}

		return 0;
	}

	public void InvenSizeLvUp(ItemParts itemParts)
	{
		int partNum = (int)itemParts;
		if(_size.Length > partNum)
		{
			_size[partNum]++;
		}
	}
}
