/*
 * Sets up a PvP character's Spine skin, sorting order and looping animation from PvPCharUiData,
 * and exposes the character's item and final stat totals.
 */
using Spine.Unity;
using UnityEngine;

public class PvPCharUiCtrl : UiCtrl
{
    private SkeletonAnimation skeletonAnimation;
    private Spine.AnimationState spineAnimationState;
    private Spine.Skeleton skeleton;

    private PvPCharUiData _uiData;

    public override void Activate(IUiData uiData = null)
    {
        _uiData = uiData as PvPCharUiData;

        // 초기화
        skeletonAnimation = GetComponent<SkeletonAnimation>();

        spineAnimationState = skeletonAnimation.AnimationState;
        skeleton = skeletonAnimation.Skeleton;

        // The skin enum value is used directly as an index into _skinName.
        skeleton.SetSkin(SettingMgr.Instance._animData._skinName[(int)_uiData._pvpChar._charSkin]);
        GetComponent<MeshRenderer>().sortingOrder = _uiData._sortingOrder;

        // CompleteStage shows the looping lose animation, and any other stage type shows idle.
        string animName = _uiData._stageType == StageType.CompleteStage ? SettingMgr.Instance._animData._animName.lose : SettingMgr.Instance._animData._animName.idle;
        spineAnimationState.SetAnimation(0, animName, true);
    }

    
    public int GetItemPoint()
    {
        return _uiData._pvpChar._itemStat.GetTotalPoint();
    }
    public int GetFinalPoint()
    {
        return _uiData._pvpChar._finalStat.GetTotalPoint();
    }
}
