/*
 * Drives the mirror figure CharCtrl creates for shadow punch. Init must run first: it caches the
 * Spine components, sets skin and render queue, turns the figure 180 degrees around Y and places
 * it at _pos. Later calls swap the skin or play animations, and both animation calls first sync a
 * madness effect to the global madness state held by ClCtrl.
 */
using UnityEngine;

public class ShadowCtrl : MonoBehaviour
{
    public Vector3 _pos;

    private Spine.Unity.SkeletonAnimation skeletonAnimation;
    private Spine.AnimationState spineAnimationState;
    private Spine.Skeleton skeleton;

    private GameObject _madnessEffect;

    private int _renderQueue;

    public void Init(CharSkin skin, int renderQueue)
    {
        skeletonAnimation = GetComponent<Spine.Unity.SkeletonAnimation>();
        spineAnimationState = skeletonAnimation.AnimationState;
        skeleton = skeletonAnimation.Skeleton;

        GetComponent<MeshRenderer>().sharedMaterial.renderQueue = GameDefine.RENDER_3000 + renderQueue;

        skeleton.SetSkin(SettingMgr.Instance._animData._skinName[(int)skin]);

        transform.Rotate(new Vector3(0, 180, 0));
        transform.localPosition = _pos;

        _renderQueue = renderQueue;

        MadnessSkillCheck();
    }

    public void SkinChange(CharSkin skin)
    {
        skeleton.SetSkin(SettingMgr.Instance._animData._skinName[(int)skin]);
    }

    /// <summary>
    /// Plays one animation once, then loops the next, as CharCtrl does for its own body.
    /// </summary>
    public void AnimChange(string nowAnim, string nextAnim)
    {
        MadnessSkillCheck();

        spineAnimationState.SetAnimation(0, nowAnim, false);
        spineAnimationState.AddAnimation(0, nextAnim, true, 0f);
    }

    public void AnimChange(string anim)
    {
        MadnessSkillCheck();

        spineAnimationState.SetAnimation(0, anim, true);
    }

    public void MadnessSkillCheck()
    {
        if (_madnessEffect == null)
        {
            _madnessEffect = PrefabFunc.InstantiatePrefab(SfxId.MadnessMode, gameObject);
            _madnessEffect.GetComponent<FrameAnim>().Init(new Vector3(0, 120, 0));
            // One below the figure's queue, so the effect draws behind it.
            _madnessEffect.GetComponent<UIPanel>().startingRenderQueue = GameDefine.RENDER_3000 + _renderQueue - 1;
        }

        bool isMadnessSkillActive = ClCtrl.Instance.GetActSkillStatus(ActSkillType.MadnessMode);

        NGUITools.SetActive(_madnessEffect, isMadnessSkillActive);
    }
}
