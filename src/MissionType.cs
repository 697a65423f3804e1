/*
 * Seventeen mission kinds numbered 0 to 16 by position; inserting a member mid-list renumbers
 * every member after it.
 */
using UnityEngine;

public enum MissionType
{
	CharBestPower,
	CharTotalPower,
	CharMaxHp,
	CharTotalHp,
	SandbagLv,
	DestroySandbag,
	ActSkillUseK,
	ActSkillUseMask,
	ActSkillUseBeat,
	ActSkillUseBoom,
	ActSkillUseJelly,
	ActSkillUseMadness,
	AutoPunchLv,
	HeartLv,
	ChallengeWinCount,
	PvPWinCount,
	TitleCount
}
