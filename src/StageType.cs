/*
 * Three stage kinds, with CompleteStage as the zero default.
 */
using UnityEngine;

public enum StageType
{
	CompleteStage,
	ChallengeStage,
	NextStage
}
