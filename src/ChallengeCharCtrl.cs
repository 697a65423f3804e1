/*
 * Drives one fighter in an automatic challenge battle on a Spine skeleton. Init reads the setup
 * bundle and sets the skin, sorting order, starting HP and attack interval. StateChange then moves
 * the fighter between idle Wait and Battle. In Battle a coroutine attacks every interval, rolls
 * for a critical and hands the damage to the attack callback. Incoming hits arrive through
 * Damaged, which rolls a miss, lowers HP, updates the slider and shows pooled damage numbers and
 * hit effects. The hit that empties HP sets Wait, calls the die callback and plays the death
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeCharCtrl : MonoBehaviour
{
    private Spine.Unity.SkeletonAnimation skeletonAnimation;
	private Spine.AnimationState spineAnimationState;
	private Spine.Skeleton skeleton;
    private Animation _animation;
    private GameObject _effectRoot;
    /// <summary>
    /// Hit effects are pooled here. An entry is reused once it reports inactive, and the whole pool
    /// is destroyed along with this fighter.
    /// </summary>
    private List<FrameAnim> _dmgEffectList = new List<FrameAnim>();

    /// <summary>
    /// Damage labels are pooled in one list per attack type, so a normal hit never reuses a
    /// critical label.
    /// </summary>
    private List<LabelCtrl> _normalDmgList = new List<LabelCtrl>();
    private List<LabelCtrl> _criDmgList = new List<LabelCtrl>();

    private ChallengeCharCtrlData _initData;
    private int _nowHp;
    /// <summary>
    /// Index into the attack animation and sound tables. It alternates between 0 and a random 1 or
    /// 2.
    /// </summary>
    private int _atkAnim;
    private float _atkTime;
    private ChallengeCharState _nowState;

    public void Init(ChallengeCharCtrlData initData)
    {
        _initData = initData;
        _effectRoot = GameObject.FindWithTag("Effect");
        skeletonAnimation = GetComponent < Spine.Unity.SkeletonAnimation >();
        spineAnimationState = skeletonAnimation.AnimationState;
		skeleton = skeletonAnimation.Skeleton;

        _animation = GetComponent<Animation>();
        // The skin enum value is cast and used directly as an index into the configured skin
        // names.
        skeleton.SetSkin(SettingMgr.Instance._animData._skinName[(int)_initData._pvpChar._charSkin]);
        GetComponent<MeshRenderer>().sortingOrder = _initData._sortingOrder;
        _nowHp = _initData._pvpChar._finalStat._hp;
        // The interval shrinks as punch speed grows: a speed of 50 gives 1 / 50 * 100 = 2 seconds,
        // and 200 gives 0.5.
        _atkTime = 1.0f / _initData._pvpChar._finalStat._punchSpeed * 100.0f;
    }

    /// <summary>
    /// Destroys every pooled label and effect this fighter created, then empties the lists.
    /// </summary>
    void OnDestroy()
    {
        for (int i = 0; i < _normalDmgList.Count; i++)
        {
            Destroy(_normalDmgList[i].gameObject);
        }

        for (int i = 0; i < _criDmgList.Count; i++)
        {
            Destroy(_criDmgList[i].gameObject);
        }

        for (int i = 0; i < _dmgEffectList.Count; i++)
        {
            Destroy(_dmgEffectList[i].gameObject);
        }
        
        _normalDmgList.Clear();       
        _criDmgList.Clear();       
        _dmgEffectList.Clear();       
    }

    private void CharAtk()
    {
        // A tick already waiting when the fighter leaves Battle or dies still reaches this method,
        // because the coroutine checks its condition only after attacking.
        if (_nowState == ChallengeCharState.Wait || _nowHp <= 0)
            return;

        // Integer Random.Range excludes the upper bound, so the roll is 0..100. A _criProb of 30
        // gives a critical on 30 of the 101 outcomes.
        int avoidRange = Random.Range(0, 101);

        int damage = _initData._pvpChar._finalStat._power;
        AtkType atkType = avoidRange < _initData._pvpChar._finalStat._criProb ?
            AtkType.Critical : AtkType.Normal;         

        if (atkType == AtkType.Critical)
        {
            // Integer math truncates: power 40 with _criDmg 50 gives 40 + 40 * 50 / 100 = 60.
            damage += damage * _initData._pvpChar._finalStat._criDmg / 100;
        }

        _initData._atkCb(new ChallengeCharAtkData(_initData._side, atkType, damage));
        spineAnimationState.SetAnimation(0,GetAtkAnimName(), false);
        spineAnimationState.AddAnimation(0, SettingMgr.Instance._animData._animName.idle, true, 0f);

        SoundMgr.Instance.PlaySound(SettingMgr.Instance._animData.atkSoundName[_atkAnim]);
    }

    /// <summary>
    /// Since _atkAnim starts at 0, the first attack is always 1 or 2. After that, attacks alternate
    /// with index 0.
    /// </summary>
    private string GetAtkAnimName()
    {
        if(_atkAnim == 0)
        {
            int range = Random.Range(1, 3);            
            _atkAnim = range;            
        }
        else
        {
            _atkAnim = 0;
        }
        return SettingMgr.Instance._animData._animName.atk[_atkAnim];
    }

    private void UpdateHpSlider()
    {
        // Ratio of current to starting HP, kept within 0..1 by the clamp in Damaged; for example,
        // 30 of 120 gives 0.25.
        _initData._hpSlider.value = (float)_nowHp / (float)_initData._pvpChar._finalStat._hp;
    }

    public void Damaged(ChallengeCharAtkData atkData)
    {
        // The roll is 0..9999, so _avoid is a chance out of 10000: a value of 500 makes 500 of the
        // 10000 rolls miss.
        int avoidRange = Random.Range(0, 10000);

        if (avoidRange < _initData._pvpChar._finalStat._avoid)
        {
            var obj = PrefabFunc.InstantiatePrefab(SfxId.Miss_Dmg, _effectRoot);
            var lblCtrl = obj.GetComponent<LabelCtrl>();
            lblCtrl.Init("Miss", transform.position + new Vector3(0, 200, 0));

            SoundMgr.Instance.PlaySound("CharMiss");
        }
        else
        {
            _nowHp -= atkData._damage;
            _nowHp = _nowHp >= 0 ? _nowHp : 0;
            UpdateHpSlider();

            // The damage number and the hit effect share one point 200 units above the fighter.
            // That point is jittered 0..49 to the right and -50..49 vertically.
            var posRange = (float)Random.Range(0, 50) + transform.position.x;
            var posY = ((float)Random.Range(-50, 50) + transform.position.y) + 200;
            var pos = new Vector3(posRange, posY, 0);

            GetDmgCtrl(atkData._atkType).Init(atkData._damage.ToString(), pos);
            GetDmgEffect().Init(pos);

            // Death is handled on the hit that takes the last HP; the die callback moves the
            // fight to the next member, so no later hit reaches this fighter.
            if (_nowHp <= 0)
            {
                _nowState = ChallengeCharState.Wait;
                _initData._dieCb(this);
                _animation.Play("ChallengeDieAnim");

                var dieSoundId = _initData._pvpChar._charId == 5000 ? "CharDieWoman" : "CharDieMan";
                SoundMgr.Instance.PlaySound(dieSoundId);
            }
        }
    }

    /// <summary>
    /// Returns the first inactive label in the pool for the attack type, or creates one from the
    /// matching prefab and adds it. A pool grows only while every entry in it is showing.
    /// </summary>
    private LabelCtrl GetDmgCtrl(AtkType atkType)
    {
        LabelCtrl dmgCtrl = null;
        var list = atkType == AtkType.Normal ? _normalDmgList : _criDmgList;

        for(int i = 0; i < list.Count; i++)
        {
            if (!list[i].IsActive())
            {
                dmgCtrl = list[i];
                break;
            }
        }

        if(dmgCtrl == null)
        {
            var sfxId = atkType == AtkType.Normal ? SfxId.Normal_Dmg : SfxId.Cri_Dmg;
            dmgCtrl = PrefabFunc.InstantiatePrefab(sfxId, _effectRoot).GetComponent<LabelCtrl>();

            list.Add(dmgCtrl);
        }

        return dmgCtrl;
    }

    /// <summary>
    /// Uses the same reuse-or-create pooling as GetDmgCtrl, here for hit effects.
    /// </summary>
    private FrameAnim GetDmgEffect()
    {
        FrameAnim dmgEffect = null;

        for(int i = 0; i < _dmgEffectList.Count; i++)
        {
            if (!_dmgEffectList[i].IsActive())
            {
                dmgEffect = _dmgEffectList[i];
                break;
            }
        }

        if(dmgEffect == null)
        {
            dmgEffect = PrefabFunc.InstantiatePrefab(SfxId.PvPCharDmg, _effectRoot).GetComponent<FrameAnim>();
            _dmgEffectList.Add(dmgEffect);
        }

        return dmgEffect;
    }

    /// <summary>
    /// Each switch to Battle starts a new attack coroutine. The Wait before it comes from the die
    /// callback inside this fighter's own attack, whose loop then ends.
    /// </summary>
    public void StateChange(ChallengeCharState state)
    {
        _nowState = state;

        if (state == ChallengeCharState.Wait)
        {
            spineAnimationState.SetAnimation(0, SettingMgr.Instance._animData._animName.idle, true);
        }
        else if (state == ChallengeCharState.Battle)
        {
            UpdateHpSlider();
            StartCoroutine(CharAtkCor());
        }
    }

    /// <summary>
    /// Waits one interval before the first swing, then keeps attacking while the fighter stays in
    /// Battle with HP left.
    /// </summary>
    private IEnumerator CharAtkCor()
    {
        do
        {
            yield return new WaitForSeconds(_atkTime);

            CharAtk();
            
        } while (_nowState == ChallengeCharState.Battle && _nowHp > 0);
    }

    public PvPCharacter GetPvPChar()
    {
        return _initData._pvpChar;
    }

    public PartySide GetSide()
    {
        return _initData._side;
    }
}
