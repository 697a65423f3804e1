/*
 * Error codes with None at zero, then Error, then six Login-prefixed cases.
 */
using UnityEngine;

public enum ParseErrorMessage
{
	None,
	Error,
	Login_CreateGuestErr,
	Login_ParseLoginErr,
	Login_GetUserIdErr,
	Login_SetPermission,
	Login_FacebookLinkErr,
	Login_FacebookErr
}
