/*
 * Five PvP ranking kinds numbered 0 to 4, with PvPPoint first.
 */
using UnityEngine;

public enum PvPRankingType
{
	PvPPoint,
	Title,
	Win,
	Lose,
	EnemyChange
}
