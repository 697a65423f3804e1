/*
 * Pay types with explicit values 0 to 6; the four offerwall entries occupy 3 to 6.
 */
using UnityEngine;

public enum ShopPayType
{
	Money = 0,
	Jewel = 1,
	View = 2,
	Offerwall1 = 3,
	Offerwall2 = 4,
	Offerwall3 = 5,
	Offerwall4 = 6
}
