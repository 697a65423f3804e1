/*
 * Displays one challenge history row (date, title and total points) and links its UIDragScrollView
 * to the scroll view passed in Init.
 */
using UnityEngine;

public class ChallengeHistoryPopUpItemCtrl : MonoBehaviour
{
	public UIDragScrollView _scrollView;
	public UILabel _dateLb;
	public UILabel _nameLb;
	public UILabel _pointLb;

	private ChallengeHistoryPopUpItemData _initData;

	public void Init(ChallengeHistoryPopUpItemData initData)
	{
		_initData = initData;
		_scrollView.scrollView = _initData._scrollView;
		
		UpdateUi();
	}

	private void UpdateUi()
	{
		_dateLb.text = _initData._historyItem._dateTime.ToString("yyyy-MM-dd");
		_nameLb.text = _initData._historyItem._titleDesc;
		// The format inserts group separators, so 1234567 shows as 1,234,567 and 0 stays 0.
		_pointLb.text = string.Format("{0:##,##0}", _initData._historyItem._totalPoint);
	}
}
