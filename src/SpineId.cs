/*
 * Two Spine animation ids: ItemBox at zero and TitlePunch at one.
 */
using UnityEngine;

public enum SpineId
{
	ItemBox,
	TitlePunch
}
