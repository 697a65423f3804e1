/*
 * Six equipment parts numbered 0 to 5, with Gloves first.
 */
using UnityEngine;

public enum ItemParts
{
	Gloves,
	Helmet,
	Armor,
	Boots,
	Glasses,
	Heart
}
