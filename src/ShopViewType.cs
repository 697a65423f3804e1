/*
 * Three shop view layouts; Banner is zero and the default.
 */
using UnityEngine;

public enum ShopViewType
{
	Banner,
	ListView,
	RecommendListView
}
