/*
 * Shop buy kinds; None is last at value 5, so the zero default is Accont.
 */
using UnityEngine;

public enum ShopBuyType
{
	Accont,
	Monthly,
	Weekly,
	Daily,
	Timely,
	None
}
