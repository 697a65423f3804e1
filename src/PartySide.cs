/*
 * Two party sides: User, the zero default, and Enemy.
 */
using UnityEngine;

public enum PartySide
{
	User,
	Enemy
}
