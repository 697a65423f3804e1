/*
 * Declares a callback that hands over a PlayerInfo result.
 */
using UnityEngine;

public delegate void PvPEnemyCallBack(PlayerInfo result);
