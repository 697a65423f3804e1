/*
 * Sixteen sound effect ids numbered 0 to 15 in declaration order, with Miss_Dmg as the zero
 * default.
 */
using UnityEngine;

public enum SfxId
{
	Miss_Dmg,
	Normal_Dmg,
	Cri_Dmg,
	DropBox,
	DropBoxGet,
	Drop_Effect_Cash,
	Drop_Effect_Coin,
	SandbagDestroy,
	FirePunch,
	MadnessMode,
	Sandbag_Dmg,
	PvPCharDmg,
	CashUse,
	BtnEffect,
	TimeRewardWhite,
	TutorialActive
}
