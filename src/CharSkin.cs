/*
 * Three character skins; Base is zero and the default.
 */
using UnityEngine;

public enum CharSkin
{
	Base,
	Skin1,
	Skin2
}
