/*
 * Three attack kinds; Normal is zero and therefore the default value.
 */
using UnityEngine;

public enum AtkType
{
	Normal,
	Critical,
	Skill
}
