/*
 * Twelve database identifiers, numbered 0 to 11 in declaration order.
 */
using UnityEngine;

public enum DbId
{
	CapDb,
	CharDb,
	LevelDb,
	SandbagDb,
	ActSkillDb,
	StageDb,
	EnemyDb,
	ItemDb,
	MissionDb,
	SoundDb,
	ShopDb,
	TutorialDb
}
