/*
 * Drives one fighting character: an auto-attack timer and screen taps both lead to AtkProcess,
 * which reports each hit's damage through the callback in the init data. HP here is a hit counter
 * that drops by one per attack. At zero the character goes groggy until a recovery timer, which
 * taps shorten, refills it. Active skills are switched from outside through SetActSkillStatus and
 * change damage, animation and sound. Shadow punch adds a lazily created ShadowCtrl that mirrors
 * attacks, while madness mode only toggles an effect. Init must run before the first Update, since
 * every step reads the init data and Spine state it stores.
 */
using System.Collections;
using UnityEngine;

public class CharCtrl : MonoBehaviour
{
    private Spine.Unity.SkeletonAnimation skeletonAnimation;
    private Spine.AnimationState spineAnimationState;
    private Spine.Skeleton skeleton;
    private Animation _animation;

    private ActSkillType _actSkillType;

    /// <summary>
    /// Replaced wholesale by RefreshData; stats are read from its character on every use, not
    /// cached.
    /// </summary>
    private CharCtrlInitData _initData;

    private ShadowCtrl _shadowCtrl;
    private GameObject _madnessEffect;

    private CharState _charState;
    /// <summary>
    /// Remaining hits before groggy, not damage taken; RefreshChar refills it to the Hp stat.
    /// </summary>
    private int _nowHp;
    /// <summary>
    /// Index into the attack animation and attack sound name arrays, kept in step by
    /// GetAtkAnimName.
    /// </summary>
    private int _atkAnim;
    private float _autoTime;
    private float _groggyTime;

    /// <summary>
    /// _isActSkillActive is set only for non-madness skills, while _isSkillAnim blocks AtkProcess
    /// as long as a skill coroutine is playing.
    /// </summary>
    private bool _isActSkillActive;
    private bool _isSkillAnim;

    private void Update()
    {
        HpSlideUpdate();

        if (_charState == CharState.Groggy)
        {
            //그로기 상태
            _groggyTime += Time.deltaTime;

            float groggyTime = SettingMgr.Instance._settingData._battleInfo._groggyTime;
            // Madness mode or auto punch switches the wait to the skill recovery time from the
            // settings.
            if (ClCtrl.Instance.GetActSkillStatus(ActSkillType.MadnessMode) || ClCtrl.Instance.GetActSkillStatus(ActSkillType.AutoPunch))
            {
                groggyTime = SettingMgr.Instance._settingData._battleInfo._skillGroggyTime;
            }

            // RefreshChar refills HP, returns to idle and zeroes this timer.
            if (_groggyTime >= groggyTime)
            {
                RefreshChar();
            }
        }
        else
        {
            //그로기 상태가 아닐때
            _autoTime += Time.deltaTime;

            // AutoSpeed is in tenths of a second: a stat of 25 gives an attack every 2.5 seconds.
            float atkSpeed = _initData._charInfo.GetStat(CharStat.AutoSpeed) / 10f;
            if (ClCtrl.Instance.GetActSkillStatus(ActSkillType.AutoPunch))
            {
                atkSpeed = SettingMgr.Instance._settingData._battleInfo._actSkillAutoPunchSpeed;
            }

            // AtkProcess zeroes _autoTime only when it really attacks, so while attacks are
            // blocked the timer keeps growing and the attack fires on the first frame after the
            // block lifts.
            if (_autoTime >= atkSpeed)
            {
                AtkProcess();
            }
        }
    }

    public void Init(CharCtrlInitData initData)
    {
        _initData = initData;

        // Components are cached before RefreshChar, which sets the Spine idle animation through
        // them.
        skeletonAnimation = GetComponent<Spine.Unity.SkeletonAnimation>();
        spineAnimationState = skeletonAnimation.AnimationState;
        skeleton = skeletonAnimation.Skeleton;
        _animation = GetComponent<Animation>();

        CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(_initData._charInfo.id);
        // The skill type is resolved once here from the character's row; GetRealDmg reads the same
        // rows again on each hit.
        ActSkillDbData skillDbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(charDbData.actSkillId);
        _actSkillType = skillDbData.SkillType;

        _initData._sliderUi._charIconSp.spriteName = ViewFunc.GetCharThumbSpName(_initData._charInfo.id, (CharSkin)_initData._charInfo.equipSkin);
        _initData._sliderUi._charIconSp.MakePixelPerfect();

        RefreshChar();
        // The skin name table is indexed by the equipped skin number.
        skeleton.SetSkin(SettingMgr.Instance._animData._skinName[_initData._charInfo.equipSkin]);

        NGUITools.SetActive(_initData._sliderUi._rootObject, true);
        // The character's queue is RENDER_3000 plus its offset, e.g. offset 5 gives RENDER_3000 +
        // 5; the madness effect is set one below it.
        GetComponent<MeshRenderer>().sharedMaterial.renderQueue = GameDefine.RENDER_3000 + initData._renderQueue;

        // Brings the madness effect in line with the current global state, for characters created
        // while madness mode is already on.
        MadnessActSkillShow(ClCtrl.Instance.GetActSkillStatus(ActSkillType.MadnessMode));

        // Removed again in OnDestroy.
        LvEventMgr.HandleCharSkinChangeEvent += HandleCharSkinChangeEvent;
    }

    /// <summary>
    /// Swaps in new init data without touching Spine state, HP or timers; only the icon, slider
    /// visibility and render queues follow the new data.
    /// </summary>
    public void RefreshData(CharCtrlInitData initData)
    {
        _initData = initData;
        _initData._sliderUi._charIconSp.spriteName = ViewFunc.GetCharThumbSpName(_initData._charInfo.id, (CharSkin)_initData._charInfo.equipSkin);
        _initData._sliderUi._charIconSp.MakePixelPerfect();

        NGUITools.SetActive(_initData._sliderUi._rootObject, true);
        GetComponent<MeshRenderer>().sharedMaterial.renderQueue = GameDefine.RENDER_3000 + initData._renderQueue;

        if (_madnessEffect != null)
        {
            _madnessEffect.GetComponent<UIPanel>().startingRenderQueue = GameDefine.RENDER_3000 + _initData._renderQueue - 1;
        }
    }

    private void OnDestroy()
    {
        LvEventMgr.HandleCharSkinChangeEvent -= HandleCharSkinChangeEvent;
    }

    private void RefreshChar()
    {
        _autoTime = 0;
        _groggyTime = 0;

        // The counter refills to the full Hp stat, e.g. 10 hits before the next groggy.
        _nowHp = _initData._charInfo.GetStat(CharStat.Hp);

        _charState = CharState.Idle;
        spineAnimationState.SetAnimation(0, SettingMgr.Instance._animData._animName.idle, true);

        // Resets only a shadow that already exists; GetShadowCtrl also shows it again.
        if (_isActSkillActive && _shadowCtrl != null)
        {
            GetShadowCtrl().AnimChange(SettingMgr.Instance._animData._animName.idle);
        }
    }

    /// <summary>
    /// A tap attacks at once, apart from the auto timer, or while groggy shortens the recovery
    /// wait.
    /// </summary>
    public void OnClickScreen()
    {
        if (_charState == CharState.Groggy)
        {
            //그로기 상태
            GroggyTimeReduce();
        }
        else
        {
            //그로기 상태가 아닐때
            AtkProcess();
        }
    }

    /// <summary>
    /// Madness mode only toggles the visual effect and leaves _isActSkillActive alone; its damage
    /// boost is read from ClCtrl in GetRealDmg. For other types the flag is stored, and activation
    /// starts a coroutine only for fire punch or shadow punch; other types act through the flag in
    /// damage, animation and sound.
    /// </summary>
    public void SetActSkillStatus(ActSkillType actSkillType, bool isActSkillActive)
    {
        if (actSkillType == ActSkillType.MadnessMode)
        {
            MadnessActSkillShow(isActSkillActive);
        }
        else
        {
            _isActSkillActive = isActSkillActive;
            if (isActSkillActive)
            {
                //스킬 활성화
                if (_actSkillType == ActSkillType.FirePunch)
                {
                    StartCoroutine(FirePunchActSkill());
                }
                else if (_actSkillType == ActSkillType.ShadowPunch)
                {
                    StartCoroutine(ShadowPunchActSkill());
                }
            }
            else
            {
                //스킬 비활성화
                if (_actSkillType == ActSkillType.ShadowPunch)
                {
                    // GetShadowCtrl creates the shadow if needed and shows it before it is hidden
                    // here.
                    NGUITools.SetActive(GetShadowCtrl().gameObject, false);
                }
            }
        }
    }

    /// <summary>
    /// Rereads equipSkin from the character data, so the new skin must already be written there
    /// when the event fires.
    /// </summary>
    public void HandleCharSkinChangeEvent(System.EventArgs eventArgs)
    {
        _initData._sliderUi._charIconSp.spriteName = ViewFunc.GetCharThumbSpName(_initData._charInfo.id, (CharSkin)_initData._charInfo.equipSkin);
        _initData._sliderUi._charIconSp.MakePixelPerfect();

        skeleton.SetSkin(SettingMgr.Instance._animData._skinName[_initData._charInfo.equipSkin]);
        if (_isActSkillActive && _shadowCtrl != null)
        {
            _shadowCtrl.SkinChange((CharSkin)_initData._charInfo.equipSkin);
        }
    }
    #region LogicFunc

    /// <summary>
    /// Runs each frame before the state logic. While groggy the HP bar is empty and the groggy bar
    /// shows recovery progress, e.g. 1.5 of a 3 second wait gives 0.5; otherwise it shows remaining
    /// hits over the Hp stat, e.g. 3 of 10 gives 0.3.
    /// </summary>
    private void HpSlideUpdate()
    {
        if (_charState == CharState.Groggy)
        {
            float groggyTime = SettingMgr.Instance._settingData._battleInfo._groggyTime;
            if (ClCtrl.Instance.GetActSkillStatus(ActSkillType.MadnessMode) || ClCtrl.Instance.GetActSkillStatus(ActSkillType.AutoPunch))
            {
                groggyTime = SettingMgr.Instance._settingData._battleInfo._skillGroggyTime;
            }

            _initData._sliderUi._hpSlider.value = 0f;
            _initData._sliderUi._groggySlider.value = _groggyTime / groggyTime;
        }
        else
        {
            _initData._sliderUi._groggySlider.value = 0f;
            _initData._sliderUi._hpSlider.value = (float)_nowHp / (float)_initData._charInfo.GetStat(CharStat.Hp);
        }
    }

    private void AtkProcess()
    {
        // No attack during a skill animation or while the sandbag is dead, a status SandbagCtrl
        // sets for its respawn wait.
        if (_isSkillAnim || ClCtrl.Instance.GetSandbagStatus() == SandbagStatus.Death) return;

        _nowHp--;

        _autoTime = 0;

        // The roll is 0 to 100 and is critical when below CriProb, e.g. CriProb 30 gives critical
        // on 0 to 29. Critical damage is Power times CriDmg percent, e.g. 50 and 150 give 75,
        // truncated.
        int criRandNum = Random.Range(0, 101);
        AtkType atkType = (criRandNum >= _initData._charInfo.GetStat(CharStat.CriProb)) ? AtkType.Normal : AtkType.Critical;
        int dmg = (atkType == AtkType.Critical) ? _initData._charInfo.GetStat(CharStat.Power) * _initData._charInfo.GetStat(CharStat.CriDmg) / 100 : _initData._charInfo.GetStat(CharStat.Power);

        int realDmg = GetRealDmg(dmg);

        //스킬 발동 딜은 무조건 크리
        if (_isActSkillActive || ClCtrl.Instance.GetActSkillStatus(ActSkillType.MadnessMode))
        {
            atkType = AtkType.Critical;
        }

        // Reported before the state changes, so the hit that empties the counter still deals
        // damage.
        _initData._atkCb(new CharAtkData(realDmg, atkType, _actSkillType));

        _charState = (_nowHp > 0) ? CharState.Idle : CharState.Groggy;

        if (_charState == CharState.Groggy)
        {
            ClCtrl.Instance.CheckTutorial(TutorialConditionType.HpGage);
        }

        // Must come before PlayCharAtkSound, which reads the _atkAnim index chosen here.
        string atkAnim = GetAtkAnimName();
        string endAnim = (_charState == CharState.Idle)
            ? SettingMgr.Instance._animData._animName.idle
            : SettingMgr.Instance._animData._animName.groggy;

        // The attack plays once, then the idle or groggy loop is queued to follow with no delay.
        spineAnimationState.SetAnimation(0, atkAnim, false);
        spineAnimationState.AddAnimation(0, endAnim, true, 0f);

        PlayCharAtkSound();

        // While shadow punch is active the shadow lands a second hit with the same damage and
        // type, playing the same attack and end animations.
        if (_isActSkillActive && _actSkillType == ActSkillType.ShadowPunch)
        {
            _initData._atkCb(new CharAtkData(realDmg, atkType, _actSkillType));
            GetShadowCtrl().AnimChange(atkAnim, endAnim);
        }
    }

    /// <summary>
    /// Applies percent multipliers in order, madness first, then the character's active skill,
    /// truncating after each: 75 with a madness value of 200 gives 150, then a skill value of 120
    /// gives 180.
    /// </summary>
    private int GetRealDmg(int dmg)
    {
        int result = dmg;

        if (ClCtrl.Instance.GetActSkillStatus(ActSkillType.MadnessMode))
        {
            int madnessSkillId = SettingMgr.Instance._settingData._dataInfo._actSkillMadnessId;
            int skillMadnessLv = ClCtrl.Instance.GetMadnessSkillLv();

            ActSkillDbData actSkillDbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(madnessSkillId);
            // The madness percent comes from the level table at the madness skill level held by
            // ClCtrl.
            int value = DbSingleton<LevelDbMgr>.Instance.GetCost(actSkillDbData.lvId, skillMadnessLv);

            result = result * value / 100;
        }

        if (_isActSkillActive)
        {
            CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(_initData._charInfo.id);
            ActSkillDbData skillDbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(charDbData.actSkillId);

            // Fire punch scales with the character's own skill level; other skill types use the
            // fixed value in the skill row.
            if (skillDbData.SkillType == ActSkillType.FirePunch)
            {
                int value = DbSingleton<LevelDbMgr>.Instance.GetValue(skillDbData.lvId, _initData._charInfo.actSkillLv);
                result = result * value / 100;
            }
            else
            {
                int value = skillDbData.value;
                result = result * value / 100;
            }
        }

        return result;
    }

    /// <summary>
    /// Non-shadow skills use the skill animation and leave _atkAnim unchanged. Otherwise attacks
    /// alternate: after index 0 comes 1 or 2 at random, since the int Range excludes 3, then back
    /// to 0, e.g. 0, 2, 0, 1, 0.
    /// </summary>
    private string GetAtkAnimName()
    {
        if (_isActSkillActive && _actSkillType != ActSkillType.ShadowPunch)
        {
            return SettingMgr.Instance._animData._animName.skill;
        }
        else
        {
            if (_atkAnim == 0)
            {
                int randNum = Random.Range(1, 3);
                _atkAnim = randNum;
            }
            else
            {
                _atkAnim = 0;
            }

            return SettingMgr.Instance._animData._animName.atk[_atkAnim];
        }
    }

    /// <summary>
    /// Skill sounds exist for three skill types only, so an active fire punch plays no attack sound
    /// here; normal attacks play the sound at the animation's index.
    /// </summary>
    private void PlayCharAtkSound()
    {
        if (_isActSkillActive && _actSkillType != ActSkillType.ShadowPunch)
        {
            if (_actSkillType == ActSkillType.BigMask)
            {
                SoundMgr.Instance.PlaySound("CharSkillMask");
            }
            else if (_actSkillType == ActSkillType.BeatPop)
            {
                SoundMgr.Instance.PlaySound("CharSkillBeat");
            }
            else if (_actSkillType == ActSkillType.ShoulderBoom)
            {
                SoundMgr.Instance.PlaySound("CharSkillBoom");
            }
        }
        else
        {
            SoundMgr.Instance.PlaySound(SettingMgr.Instance._animData.atkSoundName[_atkAnim]);
        }

        // On the hit that empties the counter the groggy sound plays on top of the attack sound.
        if (_charState == CharState.Groggy)
        {
            SoundMgr.Instance.PlaySound("CharGroggy");
        }
    }

    /// <summary>
    /// Adds a fixed amount to elapsed recovery time, so Update reaches the threshold sooner.
    /// </summary>
    private void GroggyTimeReduce()
    {
        _groggyTime += SettingMgr.Instance._settingData._battleInfo._reduceGroggyTime;
    }

    /// <summary>
    /// One-shot skill: it costs one hit and rolls damage like a normal attack, but reports it 0.3
    /// seconds in as AtkType.Skill, which makes SandbagCtrl play the fire punch effect. Attacks
    /// stay blocked for 1.07 seconds in all, then the skill flag clears itself.
    /// </summary>
    private IEnumerator FirePunchActSkill()
    {
        _isSkillAnim = true;

        _nowHp--;

        int criRandNum = Random.Range(0, 101);
        AtkType atkType = (criRandNum >= _initData._charInfo.GetStat(CharStat.CriProb)) ? AtkType.Normal : AtkType.Critical;
        int dmg = (atkType == AtkType.Critical) ? _initData._charInfo.GetStat(CharStat.Power) * _initData._charInfo.GetStat(CharStat.CriDmg) / 100 : _initData._charInfo.GetStat(CharStat.Power);

        int realDmg = GetRealDmg(dmg);

        _charState = (_nowHp > 0) ? CharState.Idle : CharState.Groggy;

        string endAnim = (_charState == CharState.Idle)
            ? SettingMgr.Instance._animData._animName.idle
            : SettingMgr.Instance._animData._animName.groggy;

        // Returns the skill animation, since _isActSkillActive is already true here.
        spineAnimationState.SetAnimation(0, GetAtkAnimName(), false);
        spineAnimationState.AddAnimation(0, endAnim, true, 0f);

        yield return new WaitForSeconds(0.3f);
        _initData._atkCb(new CharAtkData(realDmg, AtkType.Skill, _actSkillType));

        yield return new WaitForSeconds(0.77f);
        _isActSkillActive = false;
        _isSkillAnim = false;
    }

    /// <summary>
    /// Deals no damage and costs no hit; it plays the skill animation on both bodies and blocks
    /// attacks for 0.5 seconds. The skill then stays on until SetActSkillStatus turns it off, and
    /// meanwhile each AtkProcess hits twice.
    /// </summary>
    private IEnumerator ShadowPunchActSkill()
    {
        _isSkillAnim = true;

        ShadowCtrl shadowCtrl = GetShadowCtrl();

        // State is taken from the current counter so the queued loop matches idle or groggy.
        _charState = (_nowHp > 0) ? CharState.Idle : CharState.Groggy;

        string atkAnim = SettingMgr.Instance._animData._animName.skill;
        string endAnim = (_charState == CharState.Idle)
            ? SettingMgr.Instance._animData._animName.idle
            : SettingMgr.Instance._animData._animName.groggy;

        spineAnimationState.SetAnimation(0, atkAnim, false);
        spineAnimationState.AddAnimation(0, endAnim, true, 0f);

        shadowCtrl.AnimChange(atkAnim, endAnim);

        yield return new WaitForSeconds(0.5f);
        _isSkillAnim = false;
    }

    /// <summary>
    /// Creates the shadow once, as a sibling under this object's parent, with the current skin and
    /// render queue offset; every call also shows it.
    /// </summary>
    private ShadowCtrl GetShadowCtrl()
    {
        if (_shadowCtrl == null)
        {
            GameObject go = PrefabFunc.InstantiatePrefab(SettingMgr.Instance._animData._shadowCharPath, gameObject.transform.parent.gameObject);
            _shadowCtrl = go.GetComponent<ShadowCtrl>();
            _shadowCtrl.Init((CharSkin)_initData._charInfo.equipSkin, _initData._renderQueue);
        }

        NGUITools.SetActive(_shadowCtrl.gameObject, true);
        return _shadowCtrl;
    }

    /// <summary>
    /// The effect is created on the first call even when turning off, with its panel queue one
    /// below the character so it draws behind.
    /// </summary>
    private void MadnessActSkillShow(bool isActSkillActive)
    {
        if (_madnessEffect == null)
        {
            _madnessEffect = PrefabFunc.InstantiatePrefab(SfxId.MadnessMode, gameObject);
            _madnessEffect.GetComponent<FrameAnim>().Init(new Vector3(0, 120, 0));
            _madnessEffect.GetComponent<UIPanel>().startingRenderQueue = GameDefine.RENDER_3000 + _initData._renderQueue - 1;
        }

        NGUITools.SetActive(_madnessEffect, isActSkillActive);

        if (isActSkillActive)
        {
            _animation.Play("CharMadnessAnim");
        }
        else
        {
            _animation.Play("CharMadnessStopAnim");
        }

        // The shadow reads the global madness state itself when told to check.
        if (_isActSkillActive && _shadowCtrl != null)
        {
            _shadowCtrl.MadnessSkillCheck();
        }
    }
    #endregion

    #region ReturnFunc

    public ActSkillType GetActSkillType()
    {
        return _actSkillType;
    }

    public CharState GetCharState()
    {
        return _charState;
    }

    public int GetCharId()
    {
        return _initData._charInfo.id;
    }
    #endregion
}

/// <summary>
/// Inputs for CharCtrl, fixed once constructed: character stats, slider UI, attack callback and
/// render queue offset.
/// </summary>
public class CharCtrlInitData
{
    public Character _charInfo { get; private set; }
    public CharHpSlider _sliderUi { get; private set; }
    public CharAtkCallBack _atkCb { get; private set; }
    public int _renderQueue { get; private set; }

    public CharCtrlInitData(Character charInfo, CharHpSlider sliderUi, CharAtkCallBack atkCb, int renderQueue)
    {
        _charInfo = charInfo;
        _sliderUi = sliderUi;
        _atkCb = atkCb;
        _renderQueue = renderQueue;
    }
}

/// <summary>
/// One hit passed to the attack callback; SandbagCtrl picks its animation, damage label and effects
/// from the two type fields.
/// </summary>
public class CharAtkData
{
    public int _damage { get; private set; }
    public AtkType _atkType { get; private set; }
    public ActSkillType _skillType { get; private set; }

    public CharAtkData(int damage, AtkType atkType, ActSkillType skillType)
    {
        _damage = damage;
        _atkType = atkType;
        _skillType = skillType;
    }
}
