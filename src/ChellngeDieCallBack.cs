/*
 * Declares a callback type that passes along the ChallengeCharCtrl concerned.
 */
using UnityEngine;

public delegate void ChallengeCharDieCallBack(ChallengeCharCtrl charCtrl);
