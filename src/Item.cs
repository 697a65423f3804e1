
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
