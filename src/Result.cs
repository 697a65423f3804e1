/*
 * Outcome values in which None, the zero default, precedes Win and Lose.
 */
using UnityEngine;

public enum Result
{
	None,
	Win,
	Lose
}
