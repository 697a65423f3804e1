/*
 * Two comparison targets for PvP points: Grater at zero and Less at one.
 */
using UnityEngine;

public enum PvPPointTarget
{
	Grater,
	Less
}
