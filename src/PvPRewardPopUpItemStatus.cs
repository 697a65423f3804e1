/*
 * Three reward item states: ClearRound at zero, then Challenge, then NextRound.
 */
using UnityEngine;

public enum PvPRewardPopUpItemStatus
{
	ClearRound,
	Challenge,
	NextRound
}
