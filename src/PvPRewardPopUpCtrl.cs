/*
 * Fills the PvP reward popup once on Activate. It sets the remaining-time label, then creates one
 * row per configured reward, numbered from round 1, with a status chosen by comparing each round
 * to the player's current round. Rows are created on every call and are not pooled.
 */
using UnityEngine;

public class PvPRewardPopUpCtrl : PopUpCtrl {
    [SerializeField]
    public UILabel _remainTimeLb = null;

    [SerializeField]
    public GameObject _itemRoot = null;

    [SerializeField]
    public UIScrollView _uiScrollView = null;

    public override void Activate(PopUpData popUpData) {
        UpdateUi();
    }

    private void UpdateUi() {
        PvPInfo pvPInfo = ClCtrl.Instance.GetPvPInfo();
        // Only the Hours and Minutes parts are shown, so the day part is dropped; 1 day 2 hours 5
        // minutes displays as 2 hours 5 minutes.
        System.TimeSpan remainTime = pvPInfo.RoundEndTime - System.DateTime.Now;
        int lastRound = SettingMgr.Instance._settingData._pvpData.GetPvPLastRound();
        // A round beyond the last configured round means the season is over, and the label
        // switches to the next-start caption.
        bool isPvPEndTiem = ((pvPInfo._round) > lastRound);
        string msgCapId = !isPvPEndTiem ? "pvp_remain_time" : "pvp_next_time";
        _remainTimeLb.text = CapDbMgr.GetCap(msgCapId, ViewFunc.GetTimeFormat(remainTime.Hours), ViewFunc.GetTimeFormat(remainTime.Minutes));

        PvPReward[] pvpRewardDbData = SettingMgr.Instance._settingData._pvpData._reward;
        for(int i = 0; i < pvpRewardDbData.Length; i++) {
            int round = (i + 1);
            // Rounds below lastRound get a numbered title, while round lastRound and any later
            // entry get the end title.
            string roundLb = (round < lastRound) ? CapDbMgr.GetCap("round_title", round) : CapDbMgr.GetCap("pvp_round_end_title");
            PvPRewardPopUpItemStatus status = PvPRewardPopUpItemStatus.ClearRound;
            // The later assignments override the default. With current round 3, rounds 1 and 2
            // stay ClearRound, round 3 is Challenge, and rounds 4 and up are NextRound.
            status = (round == pvPInfo._round) ? PvPRewardPopUpItemStatus.Challenge : status;
            status = (round > pvPInfo._round) ? PvPRewardPopUpItemStatus.NextRound : status;
            GameObject itemGo = PrefabFunc.InstantiatePrefab(PopUpId.PvPRewardPopUpItem, _itemRoot);
            PvPRewardPopUpItemData data = new PvPRewardPopUpItemData(_uiScrollView, roundLb, pvpRewardDbData[i]._winCash, status);
            itemGo.GetComponent<PvPRewardPopUpItemCtrl>().Init(data);
        }
    }
}
