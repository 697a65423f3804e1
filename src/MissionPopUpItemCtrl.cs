/*
 * Draws one mission row: description, progress label, progress slider, reward, and a reward button
 * whose state follows IsMissionComplete. Init links the row's drag handler to the shared scroll
 * view and draws the row. OnClickReward completes the mission through ClCtrl, plays a sound, shows
 * a toast with the reward and redraws the row from the updated state.
 */
using UnityEngine;

public class MissionPopUpItemCtrl : MonoBehaviour
{
    public UIDragScrollView _scrollView;
    public UISlider _goalSlider;
    
    public UILabel _descLb;
    public UILabel _goalLb;
    public UILabel _rewardLb;
    public WidgetSupport _rewardBtnWidget;
    
    MissionPopUpItemData _initData;
    
    public void Init(MissionPopUpItemData initData)
    {
        _initData = initData;
        _scrollView.scrollView = _initData._scrollView;
        UpdateUi();
    }
    
    void UpdateUi()
    {
        MissionData missionData = ClCtrl.Instance.GetMissionData(_initData._type);
        MissionDbData missionDbData = DbSingleton<MissionDbMgr>.Instance.GetDbData(_initData._type, missionData._id);
        bool isComplete = ClCtrl.Instance.IsMissionComplete(_initData._type);
        string missionTitleName = ClCtrl.Instance.GetMissionTitleName(_initData._type);
        int progressValue = ClCtrl.Instance.GetProgressValue(_initData._type);
        
        // A mission in End status shows "Max", no goal text, a reward of 0 and a full slider.
        if (missionData._status == MissionStatus.End)
        {
            _descLb.text = CapDbMgr.GetCap("mission_desc", missionTitleName, "Max");
            _goalLb.text = "";
            _rewardBtnWidget.Change(isComplete);
            _rewardLb.text = "0";
            _goalSlider.value = 1f;
        }
        else
        {
            _descLb.text = CapDbMgr.GetCap("mission_desc", missionTitleName, missionDbData.lv);
            _goalLb.text = CapDbMgr.GetCap("mission_goal", progressValue, missionDbData.goal);
            _rewardBtnWidget.Change(isComplete);
            _rewardLb.text = string.Format("{0:##,##0}", missionDbData.reward);
            // Example: 40 progress toward a goal of 50 sets the slider to 0.8.
            _goalSlider.value = (float)progressValue / (float)missionDbData.goal;
        }
    }
    
    // Btn
    public void OnClickReward()
    {
        MissionData missionData = ClCtrl.Instance.GetMissionData(_initData._type);
        MissionDbData missionDbData = DbSingleton<MissionDbMgr>.Instance.GetDbData(_initData._type, missionData._id);
        // Read before MissionComplete so the toast shows the reward of the mission that was
        // claimed.
        int reward = missionDbData.reward;
        
        ClCtrl.Instance.MissionComplete(_initData._type);
        SoundMgr.Instance.PlaySound("TakeReward");
        PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("mission_compete_msg", reward), ToastStatus.Positive);
    
        UpdateUi();
    }
}
