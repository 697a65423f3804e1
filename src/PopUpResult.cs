/*
 * Declares a popup result callback whose result is Confirm, the zero default, or Cancel.
 */
using UnityEngine;
using Spine.Unity;

public delegate void PopUpResultCallBack(PopUpResult result);

public enum PopUpResult
{
	Confirm,
	Cancel
}
