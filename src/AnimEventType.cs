/*
 * Declares a single animation event kind, Touch, and a callback that pairs it with an EffectCtrl.
 */
using UnityEngine;

public enum AnimEventType
{
	Touch
}

public delegate void EffectCallback(AnimEventType type, EffectCtrl ctrl);
