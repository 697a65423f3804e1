/*
 * Declares a Facebook link callback reporting Error, Save or Load.
 */
using UnityEngine;

public delegate void FaceBookLinkCallBack(FaceBookLinkResult result);

public enum FaceBookLinkResult
{
	Error,
	Save,
	Load
}
