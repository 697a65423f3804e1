/*
 * Two mission states: Going, the zero default, and End.
 */
using UnityEngine;

public enum MissionStatus
{
	Going,
	End
}
