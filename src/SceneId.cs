/*
 * Three scene ids: Login is 0, Lobby is 1 and Battle is 2.
 */
using UnityEngine;

public enum SceneId
{
	Login,
	Lobby,
	Battle
}
