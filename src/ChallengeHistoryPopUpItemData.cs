/*
 * Pairs a history entry with the scroll view its row forwards drags to; both are fixed at
 * construction.
 */
using UnityEngine;

public class ChallengeHistoryPopUpItemData
{
	public UIScrollView _scrollView { get; private set; }
	public ChallengeHistoryItem _historyItem { get; private set; }

	public ChallengeHistoryPopUpItemData(UIScrollView scrollView, ChallengeHistoryItem historyItem)
	{
		_scrollView = scrollView;
		_historyItem = historyItem;
	}
}
