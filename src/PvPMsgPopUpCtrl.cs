/*
 * Shows one of three notices chosen by PvPMsgType: the first PvP, a new PvP round, or a new
 * challenge stage. UpdateUi fills the title, description and sprite from ClCtrl's PvP info or from
 * the challenge stage's area name.
 */
using UnityEngine;

public class PvPMsgPopUpCtrl : PopUpCtrl
{
    public UILabel _titleLb;
    public UILabel _descLb;
    public UISprite _descSp;
    
    PvPMsgType _type;
    
    public override void Activate(PopUpData popUpData = null)
    {
        _type = (popUpData as PvPMsgPopUpData)._pvpMsgType;
        UpdateUi();
    }
    
    void UpdateUi()
    {
        // A type other than these three leaves the labels and sprite as set in the prefab.
        if (_type == PvPMsgType.FirstPvP)
        {
            PvPInfo pvpInfo = ClCtrl.Instance.GetPvPInfo();
            _titleLb.text = CapDbMgr.GetCap("pvp_msg_title", pvpInfo._pvpRound);
            _descLb.text = CapDbMgr.GetCap("pvp_first_msg");
            _descSp.spriteName = "tutorial_vs";
        }
        else if (_type == PvPMsgType.NewPvP)
        {
            PvPInfo pvpInfo = ClCtrl.Instance.GetPvPInfo();
            _titleLb.text = CapDbMgr.GetCap("pvp_msg_title", pvpInfo._pvpRound);
            _descLb.text = CapDbMgr.GetCap("pvp_new_msg", pvpInfo._pvpRound);
            _descSp.spriteName = "tutorial_vs";
        }
        else if (_type == PvPMsgType.NewChallenge)
        {
            // Both PvP notices use the same sprite and a round-numbered title; the challenge
            // notice names the stage's area instead.
            int stageId = ClCtrl.Instance.GetChallengeStageId();
            StageDbData stageDbData = DbSingleton<StageDbMgr>.Instance.GetDbData(stageId);
            _titleLb.text = CapDbMgr.GetCap("challenge_msg_title");
            _descLb.text = CapDbMgr.GetCap("challenge_msg", CapDbMgr.GetCap(stageDbData.areaCapId));
            _descSp.spriteName = "tutorial_14";
        }
    }
}
