/*
 * Shader kinds; InvaildType is -1, which leaves TransparentColored at 0 and EtcAlpha1 at 1.
 */
using UnityEngine;

public enum SharderType
{
	InvaildType = -1,
	TransparentColored,
	EtcAlpha1,
}
