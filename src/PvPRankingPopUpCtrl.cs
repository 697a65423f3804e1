/*
 * Shows PvP rankings with one tab per PvPRankingType. Each tab change asks ClCtrl for the ranking
 * through a callback. Only a non-null reply commits the tab, recolors the tab sprites, and fills
 * the rows and the player's own row; a null reply shows a network-error toast instead. Rows are
 * pooled in _itemList: existing ones are reused, missing ones are created, and extras are hidden.
 * The tab index doubles as the enum value, so the order of _tabBackSp must follow the order of
 * PvPRankingType.
 */
using System.Collections.Generic;
using UnityEngine;

public class PvPRankingPopUpCtrl : PopUpCtrl {
    [SerializeField]
    public GameObject _itemRoot = null;

    [SerializeField]
    public UIScrollView _uiScrollView = null;

    [SerializeField]
    public UISprite[] _tabBackSp = null;

    [SerializeField]
    public UILabel _rankingDescMsgLb = null;

    [SerializeField]
    public UILabel _myRankLb = null;

    [SerializeField]
    public UILabel _myTeamNameLb = null;

    [SerializeField]
    public UILabel _myValueLb = null;

    [SerializeField]
    public UISprite _myIconSp = null;

    /// <summary>
    /// Starting local position of the scroll view, captured in Activate; ListItemIdxReset springs
    /// the list back to it.
    /// </summary>
    private Vector3 _scrollViewPos = Vector3.zero;

    /// <summary>
    /// Changes only when a ranking reply succeeds, so a failed request leaves the old tab selected
    /// and clicking the new tab again retries.
    /// </summary>
    private PvPRankingType _tabType = PvPRankingType.PvPPoint;

    private List<PvPRankingPopUpItem> _itemList = new List<PvPRankingPopUpItem>();

    public override void Activate(PopUpData popUpData) {
        _scrollViewPos = _uiScrollView.transform.localPosition;
        UpdateUi(_tabType);
    }

    public void OnClickTap(UISprite backSp) {
        PvPRankingType tabType = GetTabByBackSp(backSp);
        if(_tabType != tabType) {
            UpdateUi(tabType);
            // Scrolls back to the top right after the request is sent, without waiting for its
            // callback.
            ListItemIdxReset();
        }
    }

    private void UpdateUi(PvPRankingType tabType) {
        ClCtrl.Instance.GetPvPRankInfo(tabType, delegate (PvPRankInfo pvpRankInfo) {
            if(pvpRankInfo != null) {
                _tabType = tabType;
                UpdateUiOfTap();
                UpdateUiOfListView(pvpRankInfo._rankList);
                UpdateUiOfMyInfo(pvpRankInfo._myRank);
            } else {
                PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("network_error"), ToastStatus.Negative);
            }
        });
    }

    private void UpdateUiOfTap() {
        for(int i = 0; i < _tabBackSp.Length; i++) {
            // The tab whose array index equals the current enum value gets the selected sprite,
            // and all others get the normal sprite.
            _tabBackSp[i].spriteName = (i == (int)_tabType) ? "popup_Btn_2nd01" : "popup_Btn_2nd00";
        }
        _rankingDescMsgLb.text = GetDescMsgByRankingType(_tabType);
    }

    private void UpdateUiOfListView(List<PlayerInfo> list) {
        int count = 0;
        for(int i = 0; i < list.Count; i++) {
            // Rank is the list position plus one, so the order of the reply decides the ranks.
            long value = ViewFunc.GetValueByRankingType(_tabType, list[i]);
            PvPRankingPopUpItemData data = new PvPRankingPopUpItemData(_uiScrollView, _tabType, (i + 1), list[i]._teamName, value);
            // The pool grows only when the list is longer than any earlier one; shorter lists
            // reuse rows and re-activate them.
            if(_itemList.Count <= i) {
                GameObject itemGo = PrefabFunc.InstantiatePrefab(PopUpId.PvPRankingPopUpItem, _itemRoot);
                PvPRankingPopUpItem item = itemGo.GetComponent<PvPRankingPopUpItem>();
                item.Init(data);
                _itemList.Add(item);
            } else {
                _itemList[i].Init(data);
                NGUITools.SetActive(_itemList[i].gameObject, true);
            }
            // Rows are stacked 78 units apart, so the third row (i = 2) sits at y = -156.
            _itemList[i].transform.localPosition = new Vector3(0f, i * -78f, 0f);
            count = (i + 1);
        }
        // Hides leftover pooled rows. For example, 50 pooled rows and 20 new entries hide rows 20
        // to 49, and an empty list hides every row.
        for(int i = count; i < _itemList.Count; i++) {
            NGUITools.SetActive(_itemList[i].gameObject, false);
        }
    }

    private void UpdateUiOfMyInfo(int myRank) {
        PvPInfo pvPInfo = ClCtrl.Instance.GetPvPInfo();
        _myRankLb.text = myRank.ToString();
        _myTeamNameLb.text = pvPInfo._teamName;
        _myValueLb.text = ViewFunc.GetValueByRankingType(_tabType, pvPInfo).ToString();
        // The icon next to the player's value appears only on the PvP point tab, matching the
        // rows.
        NGUITools.SetActive(_myIconSp.gameObject, (_tabType == PvPRankingType.PvPPoint));
    }

    private void ListItemIdxReset() {
        // Adds a SpringPanel when missing so that SpringPanel.Begin has one to drive. Strength 8
        // animates the panel back to the saved position.
        if(_uiScrollView.GetComponent<SpringPanel>() == null) {
            _uiScrollView.gameObject.AddComponent<SpringPanel>();
        }
        GameObject go = _uiScrollView.GetComponent<SpringPanel>().gameObject;
        if(go != null) {
            SpringPanel.Begin(go, _scrollViewPos, 8f);
        }
    }

    private PvPRankingType GetTabByBackSp(UISprite backSp) {
        for(int i = 0; i < _tabBackSp.Length; i++) {
            if(_tabBackSp[i] == backSp) {
                return (PvPRankingType)i;
            }
        }
        // A sprite that is not in _tabBackSp falls back to the PvP point tab.
        return PvPRankingType.PvPPoint;
    }

    private string GetDescMsgByRankingType(PvPRankingType type) {
        // Ranking types not listed below get an empty description.
        string msg = string.Empty;
        if(type == PvPRankingType.PvPPoint) {
            msg = CapDbMgr.GetCap("pvp_ranking_msg_power");
        } else if(type == PvPRankingType.Title) {
            msg = CapDbMgr.GetCap("pvp_ranking_msg_title");
        } else if(type == PvPRankingType.Win) {
            msg = CapDbMgr.GetCap("pvp_ranking_msg_win");
        } else if(type == PvPRankingType.Lose) {
            msg = CapDbMgr.GetCap("pvp_ranking_msg_lose");
        } else if(type == PvPRankingType.EnemyChange) {
            msg = CapDbMgr.GetCap("pvp_ranking_msg_enemy_change");
        }
        return msg;
    }
}
