/*
 * Twenty-seven popup ids numbered 0 to 26 by position; several popups have a matching Item entry
 * placed directly after them.
 */
using UnityEngine;

public enum PopUpId
{
	/// <summary>
	/// ToastMsg is zero, so an unset PopUpId field reads as ToastMsg.
	/// </summary>
	ToastMsg,
	CharBuyPopUp,
	CharSkinBuyPopUp,
	CommonBuyPopUp,
	ChallengeHistoryPopUp,
	ChallengeHistoryPopUpItem,
	ItemUpgradePopUp,
	PvPRewardPopUp,
	PvPRewardPopUpItem,
	PvPRankingPopUp,
	PvPRankingPopUpItem,
	MissionPopUp,
	MissionPopUpItem,
	ItemBoxBuyPopUp,
	ItemBoxBuyResultPopUp,
	TutorialPopUp,
	PvPMsgPopUp,
	TeamNamePopUp,
	TeamNameConfirmPopUp,
	AutoSkillBuyPopUp,
	ConnectingPopUp,
	FaceBookLinkPopUp,
	ConfirmPopUp,
	LoginRewardPopUp,
	RewardTakePopUp,
	DoubleBtnPopUp,
	NewVerPopUp
}
