/*
 * Shows one reward box that flies to a random spot, accepts taps once the flight ends, fades as a
 * warning and then asks its owner to remove it after a time limit. Coin and cash boxes only pick a
 * sprite. Item boxes roll a part from a weighted table, pick an item of the box's grade and write
 * its id back into the DropBoxData.
 */
using UnityEngine;

public class DropBoxCtrl : MonoBehaviour
{
    public UIPanel _panel;
    public GameObject _goodsGo;
    public GameObject _itemGo;

    public UISprite _goodsSp;
    public UISprite _itemSp;

    public TweenPosition _tweenPos;
    public TweenAlpha _tweenAlpha;

    public Animation _itemAnim;

    private DropBoxData _initData;

    /// <summary>
    /// Cleared by TweenPositionEndCallBack; until then OnClickBox ignores taps.
    /// </summary>
    private bool _isMoving = true;
    private float _initTime;
    private bool _isDestroyCb;
    private bool _isWarningEffect;

    public void Init(DropBoxData initData)
    {
        _initData = initData;

        //아이템 드랍시 갯수 데이터 쓰지 않음
        if (initData._type == RewardType.Cash || initData._type == RewardType.Coin)
        {
            _goodsSp.spriteName = (initData._type == RewardType.Cash) ?
                "box_diamond" : "box_coin";
            NGUITools.SetActive(_goodsGo, true);
            NGUITools.SetActive(_itemGo, false);
        }
        else
        {
            ItemDropProcess();

            ItemDbData itemDbData = DbSingleton<ItemDbMgr>.Instance.GetDbData(_initData._dropItemId);
            _itemSp.spriteName = itemDbData.spName;

            NGUITools.SetActive(_goodsGo, false);
            NGUITools.SetActive(_itemGo, true);
        }

        InitUi();
    }

    private void InitUi()
    {
        float xPos = Random.Range(-250, 250);
        float yPos = Random.Range(-220, -330);

        //렌더 큐 문제
        _panel.depth += (int)(-yPos);
        _panel.startingRenderQueue += (int)(-yPos);

        _tweenPos.to = new Vector3(xPos, yPos, 0);
        _tweenPos.PlayForward();
    }

    private void ItemDropProcess()
    {
        // Rolls 0 to 100 against running weight totals: with weights 50, 30 and 21, a roll of 60
        // passes 50 but falls below 80, giving the second entry. If no total passes the roll, the
        // first entry is kept.
        RewardBoxProb[] rewardBoxProb = SettingMgr.Instance._settingData._rewardInfo._rewardBoxProb;

        int totalProb = 0;
        int prob = Random.Range(0, 101);
        RewardBoxProb dropProb = rewardBoxProb[0];
        for (int i = 0; i < rewardBoxProb.Length; i++)
        {
            totalProb += rewardBoxProb[i]._prob;

            if (prob < totalProb)
            {
                dropProb = rewardBoxProb[i];
                break;
            }
        }

        if (_initData._type == RewardType.Item_Box_1)
        {
            _initData._dropItemId = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(dropProb._parts, 1).id;
        }
        else if (_initData._type == RewardType.Item_Box_2)
        {
            _initData._dropItemId = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(dropProb._parts, 2).id;
        }
        else
        {
            // Any type other than coin, cash and the two named boxes takes grade 3.
            _initData._dropItemId = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(dropProb._parts, 3).id;
        }
    }

    private void Update()
    {
        _initTime += Time.deltaTime;

        // Each threshold acts once thanks to its flag; removing the box is left to the destroy
        // callback.
        if (_initTime >= SettingMgr.Instance._settingData._battleEffectInfo._warningDisappearRewardBoxEffectTime && _isWarningEffect == false)
        {
            _isWarningEffect = true;
            _tweenAlpha.PlayForward();
        }

        if (_initTime >= SettingMgr.Instance._settingData._battleInfo._disappearRewardBoxTime && _isDestroyCb == false)
        {
            _isDestroyCb = true;
            _initData._destroyCb(this);
        }
    }

    public void OnClickBox()
    {
        if (!_isMoving)
        {
            _initData._touchCb(this);
        }
    }

    public DropBoxData GetDropBoxData()
    {
        return _initData;
    }

    public void TweenPositionEndCallBack()
    {
        _isMoving = false;
    }

    public void AnimChange(DropBoxItemAnim anim)
    {
        _itemAnim.Play(anim.ToString());
    }
}

public class DropBoxData
{
    public RewardType _type;
    public int _count;
    public DropBoxTouchCallBack _touchCb;
    public DropBoxDestroyCallBack _destroyCb;

    public int _dropItemId;
    
    public DropBoxData(RewardType type, int count, DropBoxTouchCallBack touchCb, DropBoxDestroyCallBack destroyCb)
    {
        _type = type;
        _count = count;
        _touchCb = touchCb;
        _destroyCb = destroyCb;

        // Stays -1 until ItemDropProcess sets it, so coin and cash boxes keep -1.
        _dropItemId = -1;
    }
}
