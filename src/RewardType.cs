/*
 * Reward kinds with explicit, gapped values: item rewards start at 100 and character rewards at
 * 1000.
 */
using UnityEngine;

public enum RewardType
{
	Coin = 0,
	Cash = 1,
	Item_Box_1 = 100,
	Item_Box_2 = 110,
	Item_Box_3 = 120,
	Item_Grade_2_5 = 130,
	/// <summary>
	/// Each x10 variant sits one above its base value, 130 to 131 and 140 to 141.
	/// </summary>
	Item_Grade_2_5_x10 = 131,
	Item_Grade_3_6 = 140,
	Item_Grade_3_6_x10 = 141,
	Item_All_Grade_5 = 200,
	Char = 1000,
	Char_Skin = 1100,
	Char_All_Skin = 1200
}
