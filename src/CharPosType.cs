/*
 * Character placement kinds; Invalid is -1, so the first real entry, K_Alone, is 0.
 */
using UnityEngine;

public enum CharPosType
{
	Invalid = -1,
	K_Alone,
	K_K,
	K_KJelly,
	Jelly_KJelly,
	Beat_BeatK,
	K_BeatK,
	Beat_BeatKJelly,
	K_BeatKJelly,
	Jelly_BeatKJelly,
	Mask_Alone,
	Boom_BoomMask,
	Mask_BoomMask
}
