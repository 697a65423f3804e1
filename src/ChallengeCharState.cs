/*
 * Two states of a challenge character; Wait is zero and the default.
 */
using UnityEngine;

public enum ChallengeCharState
{
	Wait,
	Battle
}
