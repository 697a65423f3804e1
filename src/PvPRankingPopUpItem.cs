/*
 * Renders one ranking row. Init stores the data, links the row's drag handler to the popup's
 * scroll view so that dragging a row scrolls the list, and fills the labels. Ranks 1 to 3 show a
 * medal sprite, and higher ranks show the number instead.
 */
using UnityEngine;

public class PvPRankingPopUpItem : MonoBehaviour {
    [SerializeField]
    public UIDragScrollView _scrollView = null;

    [SerializeField]
    public UISprite _rankingSp = null;

    [SerializeField]
    public UILabel _rankingLb = null;

    [SerializeField]
    public UILabel _teamNameLb = null;

    [SerializeField]
    public UISprite _iconSp = null;

    [SerializeField]
    public UILabel _valueLb = null;

    private PvPRankingPopUpItemData _initData = null;

    public void Init(PvPRankingPopUpItemData initData) {
        _initData = initData;
        _scrollView.scrollView = _initData._scrollView;
        UpdateUi();
    }

    private void UpdateUi() {
        _rankingLb.text = _initData._ranking.ToString();
        _teamNameLb.text = _initData._teamName.ToString();
        _valueLb.text = _initData._value.ToString();
        // The sprite name comes from the rank minus one: rank 1 gives "rank_Obj00" and rank 3
        // gives "rank_Obj02". It is also set for higher ranks, but those rows hide the sprite.
        _rankingSp.spriteName = "rank_Obj0" + (_initData._ranking - 1).ToString();
        NGUITools.SetActive(_rankingSp.gameObject, (_initData._ranking < 4));
        NGUITools.SetActive(_rankingLb.gameObject, (_initData._ranking >= 4));
        NGUITools.SetActive(_iconSp.gameObject, (_initData._tabType == PvPRankingType.PvPPoint));
    }
}

/// <summary>
/// Row values fixed at construction, since every setter is private.
/// </summary>
public class PvPRankingPopUpItemData {
    public UIScrollView _scrollView { get; private set; }
    public PvPRankingType _tabType { get; private set; }
    public int _ranking { get; private set; }
    public string _teamName { get; private set; }
    public long _value { get; private set; }

    public PvPRankingPopUpItemData(UIScrollView scrollView, PvPRankingType tabType, int ranking, string teamName, long value) {
        this._scrollView = scrollView;
        this._tabType = tabType;
        this._ranking = ranking;
        this._teamName = teamName;
        this._value = value;
    }
}
