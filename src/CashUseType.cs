using UnityEngine;

/// <summary>
/// The values run 0 to 18 by position; add new members at the end to keep the existing numbers.
/// </summary>
public enum CashUseType
{
	BuyChar,
	BuyCharSkin,
	UseCharActSkillx1,
	UseCharActSkillx10,
	UseCharActSkillx100,
	UseMadnessSkillByView,
	UseMadnessSkillx1,
	UseMadnessSkillx10,
	UseMadnessSkillx100,
	UseAutoSkillByView,
	UseAutoSkillx1,
	UseAutoSkillx10,
	UseAutoSkillx100,
	PunchSpeedUpgrade,
	AutoGetRewardBoxUpgrade,
	ChallengeTicketBuy,
	PvPTicketBuy,
	UseCharActSkillTVCashAdx1,
	UseAutoSkillTVCashAdx1,
}
