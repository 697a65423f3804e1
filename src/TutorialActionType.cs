/*
 * Tutorial action kinds: None at zero, followed by seven actions numbered 1 to 7.
 */
using UnityEngine;

public enum TutorialActionType
{
	None,
	CharEnhanceUiMove,
	ActSkillFreeUse,
	ItemEnhanceUiMove,
	PlatformWebMove,
	ShopUiMove,
	SandbagHpChange,
	SandbagEnhanceUiMove
}
