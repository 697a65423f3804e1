/*
 * Declares BattleDefine as a class with no members.
 */
using UnityEngine;

public class BattleDefine 
{
	
}
