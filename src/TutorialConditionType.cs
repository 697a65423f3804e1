/*
 * Fifteen tutorial trigger conditions numbered 0 to 14; GameEnter is zero and therefore the
 * default.
 */
using UnityEngine;

public enum TutorialConditionType
{
	GameEnter,
	PunchClick,
	HpGage,
	TutorialEnd,
	RewardBoxTake,
	CharKPowerLv,
	CharBuy,
	ChallengeSelectEnter,
	ItemTake,
	ChallengeStageClear,
	ChallengeTitle,
	PvPLose,
	ChallengeLose,
	InvenFull,
	SandbagCheck
}
