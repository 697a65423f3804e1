/*
 * Holds fixed server endpoints, the Parse application id and the package names; GetPackageName
 * returns the Android package name on every platform.
 */
using UnityEngine;

public static class ClientConst
{
	public const string PARSE_SERVER_URL = "http://parse.example/parse/com.dalrovan.fighter";
	public const string PARSE_SERVER_DEV_URL = "http://parse-dev.example/parse/com.dalrovan.fighter";
	public const string PARSE_APP_ID = "YOUR_PARSE_APP_ID";

	public const string PACKAGE_NAME_AOS = "com.dalrovan.fighter";
	public const string PACKAGE_NAME_IOS = "com.dalrovan.fighter";

	public static string GetPackageName()
	{
		return PACKAGE_NAME_AOS;
	}
}
