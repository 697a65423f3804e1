/*
 * Renders one reward row. Cleared rounds are dimmed to half alpha, the round caption and cash
 * amount are set, and the challenge marker is shown only for the current round.
 */
using UnityEngine;

public class PvPRewardPopUpItemCtrl : MonoBehaviour {
    [SerializeField]
    public UIDragScrollView _scrollView = null;

    [SerializeField]
    public GameObject _challengeNow = null;

    [SerializeField]
    public UIWidget[] _widgetList = null;

    [SerializeField]
    public UILabel _roundLb = null;

    [SerializeField]
    public UILabel _rewardLb = null;

    private PvPRewardPopUpItemData _initData = null;

    public void Init(PvPRewardPopUpItemData initData) {
        _initData = initData;
        _scrollView.scrollView = _initData._scrollView;
        UpdateUi();
    }

    private void UpdateUi() {
        float alpha = (_initData._status != PvPRewardPopUpItemStatus.ClearRound) ? 1f : 0.5f;
        for(int i = 0; i < _widgetList.Length; i++) {
            _widgetList[i].alpha = alpha;
        }
        _roundLb.text = _initData._roundLb;
        // "##,##0" adds group separators and always keeps at least one digit: 1234567 becomes
        // "1,234,567" and 0 becomes "0".
        _rewardLb.text = string.Format("{0:##,##0}", _initData._rewardCash);
        NGUITools.SetActive(_challengeNow, (_initData._status == PvPRewardPopUpItemStatus.Challenge));
    }
}

/// <summary>
/// Row values fixed at construction, since every setter is private.
/// </summary>
public class PvPRewardPopUpItemData {
    public UIScrollView _scrollView { get; private set; }
    public string _roundLb { get; private set; }
    public int _rewardCash { get; private set; }
    public PvPRewardPopUpItemStatus _status { get; private set; }

    public PvPRewardPopUpItemData(UIScrollView scrollView, string roundLb, int rewardCash, PvPRewardPopUpItemStatus status) {
        this._scrollView = scrollView;
        this._roundLb = roundLb;
        this._rewardCash = rewardCash;
        this._status = status;
    }
}
