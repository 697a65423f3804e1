/*
 * Plays Spine animations for a character portrait. SetAnim picks a looping idle, win or lose
 * animation, and while the status is Atk, Update fires one-shot attacks on a four-second cycle.
 * Init must run first, because the other methods use the skeleton and animation state it caches.
 */
using Spine.Unity;
using UnityEngine;

public class CharUiCtrl : UiCtrl
{
    private SkeletonAnimation skeletonAnimation;
    private Spine.AnimationState spineAnimationState;
    private Spine.Skeleton skeleton;

    private float _animTime = 0;     // 애니메이션 지속 시간
    private float _atkTime = 0;      // 공격 시간

    private const float _idleTime  = 2f;    // _idleTime 부터 공격 시작
    private const float _endTime   = 4f;    // _endTime 이 되면 초기화

    private const float _atkSpeed = 0.2f;    // 공격 속도(횟수)

    private CharUiAnim _animStatus;

    private int _atkAnim = 1;       // 0 : 바깥, 1 : 안쪽;

    public override void Init()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();

        spineAnimationState = skeletonAnimation.AnimationState;
        skeleton            = skeletonAnimation.Skeleton;
    }

    public void SetAnim(CharUiAnim animStatus)
    {
        _animStatus = animStatus;

        // Atk also starts from the looping idle, and Update layers attacks on top of it.
        var animName = SettingMgr.Instance._animData._animName.idle;

        if (animStatus == CharUiAnim.Lose)
        {
            animName = SettingMgr.Instance._animData._animName.lose;
        }
        else if (animStatus == CharUiAnim.Win)
        {
            animName = SettingMgr.Instance._animData._animName.win;
        }

        spineAnimationState.SetAnimation(0, animName, true);
    }

    // 캐릭터는 무조건 마트막 Sorting 설정 (오브젝트가 카드보다 위로 올라가서)
    public void SetSortingOrder(int sortingOrder)
    {
        GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
    }
    public void SkinChange(int skinIdx)
    {
        skeleton.SetSkin(SettingMgr.Instance._animData._skinName[skinIdx]);
    }

    void Update()
    {
        if (_animStatus != CharUiAnim.Atk)  // 공격상태에서만 애니메이션 출력
        {
            return;
        }

        _animTime += Time.deltaTime;

        // The cycle is two seconds of idle, then attacks from two to four seconds, then the timer
        // restarts at zero.
        if(_animTime > _endTime)    // _endTime을 넘겼다면
        {
            _animTime = 0;
        }
        else if (_animTime > _idleTime)  // _idleTime을 넘겼다면
        {
            _atkTime += Time.deltaTime;

            // An attack fires once more than 0.2 seconds of frame time has built up. The queued
            // idle loop resumes when the one-shot ends.
            if(_atkTime > _atkSpeed)
            {
                _atkTime = 0;

                spineAnimationState.SetAnimation(0, GetAtkAnimName(), false);
                spineAnimationState.AddAnimation(0, SettingMgr.Instance._animData._animName.idle, true, 0);
            }
        }
    }

    string GetAtkAnimName() // 공격 애니메이션의 출력 순서
    {
        // Attacks alternate: after index 0 comes a random 1 or 2 (Range excludes 3), and after
        // either of those comes 0, so atk needs at least three names.
        if (_atkAnim == 0)
        {
            int num = UnityEngine.Random.Range(1, 3);

            _atkAnim = num;
        }
        else
        {
            _atkAnim = 0;
        }

        return SettingMgr.Instance._animData._animName.atk[_atkAnim];
    }
}
