/*
 * Declares a callback that receives a PvPRankInfo result.
 */
using UnityEngine;

public delegate void PvPRankInfoCallBack(PvPRankInfo result);
