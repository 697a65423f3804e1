/*
 * Builds the challenge history popup. It shows the entry count, then instantiates one item prefab
 * per history entry under _historyItemRoot and initializes each with its entry.
 */
using UnityEngine;

public class ChallengeHistoryPopUpCtrl : PopUpCtrl
{
	public UILabel _historyCount;
	public GameObject _historyItemRoot;
	public UIScrollView _uiScrollView;

	public override void Activate(PopUpData popUpData) 
	{
		UpdateUi();
	}

	private void UpdateUi()
	{
		ChallengeHistory challengeHistory = ClCtrl.Instance.GetChallengeHistory();
		_historyCount.text = CapDbMgr.GetCap("challenge_history_count", challengeHistory._list.Count);
		
		// The loop runs from the last list entry to the first, so the last entry is instantiated
		// first.
		for(int i = challengeHistory._list.Count - 1; i >= 0; i--)
		{
			// Every item gets the popup's scroll view, so dragging on an item scrolls the list.
			ChallengeHistoryPopUpItemData itemData = new ChallengeHistoryPopUpItemData(_uiScrollView, challengeHistory._list[i]);
			GameObject itemObj = PrefabFunc.InstantiatePrefab(PopUpId.ChallengeHistoryPopUpItem, _historyItemRoot);
			ChallengeHistoryPopUpItemCtrl itemCtrl = itemObj.GetComponent<ChallengeHistoryPopUpItemCtrl>();
			itemCtrl.Init(itemData);
		}
	}
}
