/*
 * Four shop tabs with the same order and values as ShopCategory, with Item where ShopCategory has
 * ItemBox.
 */
using UnityEngine;

public enum ShopTap
{
	Cash,
	Coin,
	Item,
	Event
}
