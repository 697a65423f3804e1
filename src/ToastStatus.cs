/*
 * Two toast tones: Positive, the zero default, and Negative.
 */
using UnityEngine;

public enum ToastStatus
{
	Positive,
	Negative
}
