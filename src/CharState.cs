/*
 * Three character states, Idle, Atk and Groggy, with Idle as the zero default.
 */
using UnityEngine;

public enum CharState
{
	Idle,
	Atk,
	Groggy
}
