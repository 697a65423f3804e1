/*
 * Lists seven active skill kinds and declares a callback that receives a skill's integer id.
 */
using UnityEngine;

public enum ActSkillType
{
	FirePunch,
	BigMask,
	BeatPop,
	ShoulderBoom,
	ShadowPunch,
	MadnessMode,
	AutoPunch
}

public delegate void ActSkillUseCallBack(int actSkillId);
