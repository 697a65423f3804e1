/*
 * Tutorial popup slots; None takes zero, so PopUp1 through PopUp6 equal 1 through 6.
 */
using UnityEngine;

public enum TutorialPopUpType
{
	None,
	PopUp1,
	PopUp2,
	PopUp3,
	PopUp4,
	PopUp5,
	PopUp6
}
