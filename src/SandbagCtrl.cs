/*
 * Runs the sandbag target: CharAtk takes each hit, lowers HP, plays a hit animation and tint, and
 * shows pooled damage labels and hit effects. Now and then it shows a speech line. At zero HP it
 * sets the global status to Death, which stops CharCtrl's attacks, calls the die callback, and
 * after one second reloads whichever sandbag id ClCtrl then holds. A level event reloads it in
 * place. Pooled objects live under the Effect root, so OnDestroy destroys them itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SandbagUiSupport
{
    public GameObject _speechUiRoot;
    public UILabel _speechLb;
    /// <summary>
    /// Half-widths of the random offset for damage labels, in the units of transform.position.
    /// </summary>
    public float damagePaddigPosX;
    public float damagePaddigPosY;
}

public class SandbagCtrl : MonoBehaviour
{
    public SandbagUiSupport _uiSupport;
    public UITexture _sandbagTx;
    public UISlider _slider;
    public Animation _anim;

    /// <summary>
    /// Label pools: one for normal hits, one shared by critical and skill hits.
    /// </summary>
    private List<LabelCtrl> _normalDmgList = new List<LabelCtrl>();
    private List<LabelCtrl> _criDmgList = new List<LabelCtrl>();

    private SandbagInitData _initData;

    private GameObject _effectRoot;

    private Coroutine _atkedEffect;
    private Coroutine _speechCoroutine;

    private FrameAnim _firePunchAnim;
    private FrameAnim _sandbagDestroy;

    private List<FrameAnim> _dmgEffectList = new List<FrameAnim>();

    private int _nowId;
    private int _maxHp;
    private int _nowhp;

    public void Init(SandbagInitData initData)
    {
        _initData = initData;

        _effectRoot = GameObject.FindWithTag("Effect");

        InitSandbag();
            
        InitEventHandler();
    }

    private void InitEventHandler()
    {
        LvEventMgr.HandleSandbagChangeEvent += HandleSandbagChangeEvent;
    }

    //하나만 있을거 여기서 정리
    private void OnDestroy()
    {
        LvEventMgr.HandleSandbagChangeEvent -= HandleSandbagChangeEvent;

        for (int i = 0; i < _normalDmgList.Count; i++)
            Destroy(_normalDmgList[i].gameObject);

        for (int i = 0; i < _criDmgList.Count; i++)
            Destroy(_criDmgList[i].gameObject);

        for (int i = 0; i < _dmgEffectList.Count; i++)
            Destroy(_dmgEffectList[i].gameObject);

        _normalDmgList.Clear();
        _criDmgList.Clear();
        _dmgEffectList.Clear();
    }
    #region InitFunc

    private void InitSandbag()
    {
        _nowId = ClCtrl.Instance.GetSandbagId();
        
        NGUITools.SetActive(_uiSupport._speechUiRoot, false);
       
        SandbagDbData sandbagDbData = DbSingleton<SandbagDbMgr>.Instance.GetDbData(_nowId);
        TextureLoader.Load(_sandbagTx, sandbagDbData.path);

        // HP is filled from the row for the id ClCtrl reports; HpUpdate with no argument only
        // refreshes the slider.
        _maxHp = _nowhp = sandbagDbData.hp;
        HpUpdate();

        // Live lets CharCtrl attack again and arms the destroy check in HpUpdate.
        ClCtrl.Instance.SetSandbagStatus(SandbagStatus.Live);
    }

    /// <summary>
    /// Death is set first, so CharCtrl stops attacking during the wait. The destroy effect is
    /// created once and replayed, and the texture is scaled to zero to hide the sandbag until the
    /// next one loads.
    /// </summary>
    private IEnumerator DestroySandbag()
    {
        ClCtrl.Instance.SetSandbagStatus(SandbagStatus.Death);

        SoundMgr.Instance.PlaySound("SandbagDie");

        if(_sandbagDestroy == null)
        {
            GameObject go = PrefabFunc.InstantiatePrefab(SfxId.SandbagDestroy, gameObject);
            _sandbagDestroy = go.GetComponent<FrameAnim>();
        }

        _sandbagTx.transform.localScale = Vector3.zero;

        _sandbagDestroy.Init(Vector3.zero);

        yield return new WaitForSeconds(1f);

        InitSandbag();

        _sandbagTx.transform.localScale = Vector3.one;
    }
    #endregion

    #region ReturnFunc

    public void CharAtk(CharAtkData atkData)
    {
        DamagedProcess(atkData);
    }
    #endregion

    #region EventFunc

    /// <summary>
    /// Loads the new sandbag at full HP without the destroy sequence.
    /// </summary>
    public void HandleSandbagChangeEvent(System.EventArgs eventArgs)
    {
        InitSandbag();
        LvEventMgr.SendMissionStatusChangeEvent(null);
    }
    #endregion

    #region LogicFunc

    private IEnumerator AtkedEffect(AtkType atkType)
    {
        // Normal hits tint light red and any other type deep red, for 0.1 seconds.
        _sandbagTx.color = (atkType == AtkType.Normal) ? 
            new Color(1f, 0.69f, 0.69f) : new Color(1f, 0.1f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        _sandbagTx.color = Color.white;
    }

    private IEnumerator SpeechEffect(string speech)
    {
        _uiSupport._speechLb.text = speech;
        NGUITools.SetActive(_uiSupport._speechUiRoot, true);
        yield return new WaitForSeconds(SettingMgr.Instance._settingData._battleInfo._sandbagTalkTime);
        NGUITools.SetActive(_uiSupport._speechUiRoot, false);

        // Cleared so DamagedProcess may start another line.
        _speechCoroutine = null;
    }

    private void DamagedProcess(CharAtkData atkData)
    {
        string damagedAnim = (atkData._atkType == AtkType.Normal)
            ? "Sandbag_Dmg_Normal"
            : "Sandbag_Dmg_Cri";
        _anim.Play(damagedAnim);

        HpUpdate(-atkData._damage);

        // Random spot around the sandbag, lifted by 280, e.g. padding 50 keeps x within 50 of the
        // sandbag.
        float xPos = Random.Range(-_uiSupport.damagePaddigPosX, _uiSupport.damagePaddigPosX) + transform.position.x;
        float yPos = Random.Range(-_uiSupport.damagePaddigPosY, _uiSupport.damagePaddigPosY) + transform.position.y + 280f;
        Vector3 pos = new Vector3(xPos, yPos, 0);

        GetDmgCtrl(atkData._atkType).Init(atkData._damage.ToString(), pos);
        GetDmgEffect().Init(pos);

        // Stopping the running tint keeps an older coroutine from setting white in the middle of
        // the new tint.
        if(_atkedEffect != null)
        {
            StopCoroutine(_atkedEffect);
        }
        _atkedEffect = StartCoroutine(AtkedEffect(atkData._atkType));

        // The fire punch effect plays only for the delayed skill hit from CharCtrl, not for its
        // normal attacks.
        if (atkData._atkType == AtkType.Skill && atkData._skillType == ActSkillType.FirePunch)
        {
            if (_firePunchAnim == null)
            {
                GameObject go = PrefabFunc.InstantiatePrefab(SfxId.FirePunch, gameObject);
                _firePunchAnim = go.GetComponent<FrameAnim>();
            }

            _firePunchAnim.Init(Vector3.zero);
        }

        // At most one speech bubble at a time.
        if (_speechCoroutine == null)
        {
            int randNum = Random.Range(0, 100);
            // Roll covers 0..99 and passes below the chance, so the chance is a percent.
            if(randNum < SettingMgr.Instance._settingData._battleInfo._sandbagTalkProb)
            {
                SandbagDbData sandbagDbData = DbSingleton<SandbagDbMgr>.Instance.GetDbData(_nowId);

                // Picks a line uniformly, since the int Range excludes Count.
                int randSpeechIndex = Random.Range(0, sandbagDbData.talkCapIdList.Count);

                string capId = sandbagDbData.talkCapIdList[randSpeechIndex];
                string speech = CapDbMgr.GetCap(capId);

                _speechCoroutine = StartCoroutine(SpeechEffect(speech));
            }
        }
    }

    /// <summary>
    /// Reuses the first inactive label, otherwise makes one and adds it, so each pool grows to the
    /// most labels shown at once.
    /// </summary>
    private LabelCtrl GetDmgCtrl(AtkType atkType)
    {
        LabelCtrl result = null;
        List<LabelCtrl> tmpList = (atkType == AtkType.Normal) ? _normalDmgList : _criDmgList;
        
        for (int i = 0; i < tmpList.Count; i++)
        {
            if(tmpList[i].IsActive() == false)
            {
                result = tmpList[i];
                break;
            }
        }

        if(result == null)
        {
            SfxId id = (atkType == AtkType.Normal) ? SfxId.Normal_Dmg : SfxId.Cri_Dmg;
            result = PrefabFunc.InstantiatePrefab(id, _effectRoot).GetComponent<LabelCtrl>();
            tmpList.Add(result);
        }

        return result;
    }

    private FrameAnim GetDmgEffect()
    {
        FrameAnim result = null;

        for (int i = 0; i < _dmgEffectList.Count; i++)
        {
            if (_dmgEffectList[i].IsActive() == false)
            {
                result = _dmgEffectList[i];
                break;
            }
        }

        if (result == null)
        {
            result = PrefabFunc.InstantiatePrefab(SfxId.Sandbag_Dmg, _effectRoot).GetComponent<FrameAnim>();
            _dmgEffectList.Add(result);
        }

        return result;
    }

    /// <summary>
    /// A negative argument deals damage. The Live check starts the destroy sequence once.
    /// StartCoroutine runs DestroySandbag up to its first wait at once, so the status is already
    /// Death before the die callback and any later hit.
    /// </summary>
    private void HpUpdate(int dmg = 0)
    {
        _nowhp += dmg;
        _slider.value = (float)_nowhp / (float)_maxHp;

        if(_nowhp <= 0 && ClCtrl.Instance.GetSandbagStatus() == SandbagStatus.Live)
        {
            StartCoroutine(DestroySandbag());

            _initData._sandbagDieCb(_nowId);
        }
    }
    #endregion
}

/// <summary>
/// Holds the callback that is given the id of each destroyed sandbag.
/// </summary>
public class SandbagInitData
{
    public SandbagDieCallBack _sandbagDieCb { get; private set; }

    public SandbagInitData(SandbagDieCallBack sandbagDieCb)
    {
        _sandbagDieCb = sandbagDieCb;
    }
}
