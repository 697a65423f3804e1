/*
 * Declares two attack callbacks, one carrying CharAtkData and one carrying ChallengeCharAtkData.
 */
using UnityEngine;

public delegate void CharAtkCallBack(CharAtkData atkData);
public delegate void ChallengeCharAtkCallBack(ChallengeCharAtkData atkData);
