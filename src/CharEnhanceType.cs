/*
 * Six character enhancement kinds whose names match CharStat except ActSkill, which moves
 * AutoSpeed to 5 here against 4 in CharStat.
 */
using UnityEngine;

public enum CharEnhanceType
{
	Power,
	Hp,
	CriDmg,
	CriProb,
	ActSkill,
	AutoSpeed
}
