/*
 * Three PvP message kinds, with FirstPvP at zero.
 */
using UnityEngine;

public enum PvPMsgType
{
	FirstPvP,
	NewPvP,
	NewChallenge
}
