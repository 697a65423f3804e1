/*
 * Declares a skill purchase callback reporting whether Cash or View was used.
 */
using UnityEngine;

public delegate void SkillBuyCallBack(SkillBuyCallBackResult result);
public enum SkillBuyCallBackResult
{
	Cash,
	View
}
