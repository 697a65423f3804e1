/// <summary>
/// Each enum value is the index into InvenSize._size.
/// </summary>
public enum ItemParts {Heart, Gloves, Helmet, Armor, Boots, Glasses, End}

//*********************
//* 개별 아이템 객체
//*********************
public class Item
{
	public int id;
	/// <summary>
	/// Number of copies stacked under one id.
	/// </summary>
	public int count;
}
