/*
 * Selects a challenge mode; None is the zero value, listed ahead of Challenge and PvP.
 */
using UnityEngine;

public enum ChallengeMode
{
	None,
	Challenge,
	PvP
}
