/*
 * Names four states of an active skill; None is zero, so it is the default value.
 */
using UnityEngine;

public enum ActSkillStatus
{
	None,
	InUse,
	PossibleToUse,
	ImpossibleToUse
}
