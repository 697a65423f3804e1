/*
 * Two place enhancement kinds: Sandbag at zero and AutoGet at one.
 */
using UnityEngine;

public enum PlaceEnhanceType
{
	Sandbag,
	AutoGet
}
