/*
 * Tutorial activation targets: None at zero, then four kinds numbered 1 to 4.
 */
using UnityEngine;

public enum TutorialActiveType
{
	None,
	ActSkill,
	CharSelectTap,
	SandbagEnhanceMenu,
	PvPMenu
}
