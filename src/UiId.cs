/*
 * Thirty-five UI ids numbered 0 to 34 by position; LogoUi is zero, so an unset UiId reads as
 * LogoUi.
 */
using UnityEngine;

public enum UiId
{
	LogoUi,
	LoginUi,
	BattleMainUi,
	ChallengeMainUi,
	ChallengeSelectUi,
	ChallengeBattleUi,
	ChallengeResultUi,
	PvPSelectUi,
	TopUi,
	ActSkillUi,
	ActSkillItemUi,
	ActSkillOnceUi,
	ActSkillSaveTimeUi,
	EnhanceCharUi,
	EnhancePlaceUi,
	EnhancePvPUi,
	EnhancePvPListItemUi,
	EnhancePvPItemUi,
	/// <summary>
	/// EnhanceCharItemUi and EnhancePlaceItemUi follow the PvP entries rather than their own
	/// screens, so the numbering does not follow screen grouping.
	/// </summary>
	EnhanceCharItemUi,
	EnhancePlaceItemUi,
	ShopUi,
	ShopListUi,
	ShopItemUi,
	SettingUi,
	CouponUi,
	MailUi,
	MailItemUi,
	AlbumUi,
	AlbumCharUi,
	AlbumItemUi,
	AlbumItemListUi,
	AlbumItemItemUi,
	AlbumSandbagUi,
	AlbumSandbagListUi,
	AlbumSandbagItemUi
}
