/*
 * Four UI animations for a character; Idle is the zero default.
 */
using UnityEngine;

public enum CharUiAnim
{
	Idle,
	Atk,
	Win,
	Lose
	
}
