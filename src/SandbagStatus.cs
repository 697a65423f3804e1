/*
 * Two sandbag states: Live, the zero default, and Death.
 */
using UnityEngine;

public enum SandbagStatus
{
	Live,
	Death
}
