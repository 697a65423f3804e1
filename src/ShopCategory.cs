/*
 * Four shop categories numbered 0 to 3, with Cash first.
 */
using UnityEngine;

public enum ShopCategory
{
	Cash,
	Coin,
	ItemBox,
	Event
}
