/*
 * Five character stats numbered 0 to 4 by position, with AutoSpeed at 4.
 */
using UnityEngine;

public enum CharStat
{
	Power,
	Hp,
	CriDmg,
	CriProb,
	AutoSpeed
	
}
