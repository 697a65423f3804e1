/*
 * Runs a timed reward button with two countdowns: one until the reward can be claimed and one for
 * the video shortcut, plus a list popup. Init loads both remaining times from ClCtrl. UpdateUi and
 * UpdateUiOfViewTime each restart their coroutine while time remains and switch views at zero.
 * Claiming resets the local timer to the refresh period, shows the reward effect for two seconds
 * and then restarts the countdown. Finishing a video sets the timer to zero, so the reward can be
 * claimed at once.
 */
using System.Collections;
using UnityEngine;

public class TimeRewardCtrl : MonoBehaviour
{
    public GameObject _notYetGo;
    public GameObject _listGo;
    public GameObject _viewRemainTimeGo;
    public UISprite _slider;
    public UILabel _remainTimeLb;
    public UILabel _viewRemainTimeLb;
    public GameObject _btnGo;
    public FrameAnim _whiteAnim;
    public GameObject _getGo;
    public GameObject[] _rewardGo;
    public FrameAnim _reverseAnim;
    public FrameAnim _getAnim;
    public TweenPosition _tweenPosition;
    public TweenAlpha _tweenAlpha;
    public UILabel _getCntLb;
    public UILabel _decoLb;

    /// <summary>
    /// Seconds until the reward can be taken, counted down locally by RemainTimeCor.
    /// </summary>
    private int _remainTime;
    private int _refreshTime;
    private int _viewRemainTime;

    private Coroutine _timeReduce;
    private Coroutine _viewTimeCor;
    private Coroutine _listView;


    public void Init()
    {
        _remainTime = ClCtrl.Instance.GetTimeRewardRemainSec();
        _viewRemainTime = ClCtrl.Instance.GetTimeRewarViewTimeRemainSec();

        _refreshTime = SettingMgr.Instance._settingData._rewardInfo._timeRewardInfo._refreshSec;

        UpdateUi();
        UpdateUiOfViewTime();
    }

    private void UpdateUi()
    {
        if (_remainTime > 0)
        {
            // Stopping the old coroutine first keeps one countdown running when UpdateUi is called
            // again.
            if(_timeReduce != null)
            {
                StopCoroutine(_timeReduce);
                _timeReduce = null;
            }

            _timeReduce = StartCoroutine(RemainTimeCor());

            NGUITools.SetActive(_notYetGo, true);
            NGUITools.SetActive(_getGo  , false);
            NGUITools.SetActive(_btnGo, false);
        }
        else
        {
            if (_timeReduce != null)
            {
                StopCoroutine(_timeReduce);
                _timeReduce = null;
            }

            // At zero the countdown stops, the white effect plays and the claim button appears.
            _whiteAnim.Init(Vector3.zero);

            NGUITools.SetActive(_notYetGo, false);
            NGUITools.SetActive(_getGo    , false);
            NGUITools.SetActive(_btnGo, true);
        }
    }

    private void UpdateUiOfViewTime()
    {
        if (_viewRemainTime > 0)
        {
            if (_viewTimeCor != null)
            {
                StopCoroutine(_viewTimeCor);
                _viewTimeCor = null;
            }

            _viewTimeCor = StartCoroutine(RemainViewTimeCor());

            NGUITools.SetActive(_viewRemainTimeGo, true);
        }
        else
        {
            if (_viewTimeCor != null)
            {
                StopCoroutine(_viewTimeCor);
                _viewTimeCor = null;
            }

            NGUITools.SetActive(_viewRemainTimeGo, false);
        }
    }

    public void OnClickTakeReward()
    {
        if (_remainTime <= 0)
        {
            // Set before the claim so the next UpdateUi starts a full refresh period.
            _remainTime = _refreshTime;

            int idx = ClCtrl.Instance.TakeTimeReward();

            // idx indexes both _rewardInfo and _rewardGo, so both arrays must hold that entry.
            TimeReward timeReward = SettingMgr.Instance._settingData._rewardInfo._timeRewardInfo._rewardInfo[idx];

            _getCntLb.text = timeReward.cnt.ToString();
            _decoLb.text   = timeReward.text;
            _decoLb.color  = timeReward.color;

            _getAnim.Init(Vector3.zero);
            _reverseAnim.Init(Vector3.zero);

            _tweenPosition.ResetToBeginning();
            _tweenPosition.PlayForward();

            _tweenAlpha.ResetToBeginning();
            _tweenAlpha.PlayForward();
            
            SoundMgr.Instance.PlaySound("Enhance");

            NGUITools.SetActive(_btnGo, false);
            NGUITools.SetActive(_notYetGo, false);
            NGUITools.SetActive(_getGo  , true);

            ShowTakeCnt(idx);

            // The get view stays up for two seconds before UpdateUi brings the countdown back.
            StartCoroutine(TakeRewardEffect());
        }
    }

    public void OnClickListView()
    {
        if(_listView != null)
        {
            StopCoroutine(_listView);
            _listView = null;
        }

        // Each click restarts the three-second timer that hides the list.
        _listView = StartCoroutine(ListViewCloseDelay());
    }
    public void OnClickCloseListView()
    {
        if (_listView != null)
        {
            StopCoroutine(_listView);
            _listView = null;
        }

        NGUITools.SetActive(_listGo, false);
    }
    private IEnumerator ListViewCloseDelay()
    {
        NGUITools.SetActive(_listGo, true);

        yield return new WaitForSeconds(3f);

        NGUITools.SetActive(_listGo, false);
    }

    public void OnClickNowGet()
    {
        Day7VideoAdManager.Instance.ShowVideoAd(Day7VideoAdFinished);
    }

    public void Day7VideoAdFinished()
    {
        ClCtrl.Instance.ResetViewTime();

        // Zero makes the reward claimable right away, and the view time is read again after ClCtrl
        // resets it.
        _remainTime = 0;
        _viewRemainTime = ClCtrl.Instance.GetTimeRewarViewTimeRemainSec();

        UpdateUi();
        UpdateUiOfViewTime();
    }

    private void ShowTakeCnt(int idx)
    {
        for(int i=0;i<_rewardGo.Length; i++)
        {
            NGUITools.SetActive(_rewardGo[i], false);
        }

        NGUITools.SetActive(_rewardGo[idx], true);
    }
    

    private IEnumerator TakeRewardEffect()
    {
        yield return new WaitForSeconds(2f);

        UpdateUi();
    }

    private IEnumerator RemainTimeCor()
    {
        do
        {
            _remainTimeLb.text = ViewFunc.GetMinuteSecondFormat(_remainTime);
            // The fill shows the elapsed share: a refresh of 600 with 150 left gives 450 / 600 =
            // 0.75.
            _slider.fillAmount = (float)(_refreshTime - _remainTime) / (float)_refreshTime;

            yield return new WaitForSeconds(1f);

            _remainTime--;
        } while (_remainTime > 0);

        _slider.fillAmount = (float)(_refreshTime - _remainTime) / (float)_refreshTime;

        UpdateUi();
    }

    private IEnumerator RemainViewTimeCor()
    {
        do
        {
            _viewRemainTimeLb.text = ViewFunc.GetMinuteSecondFormat(_viewRemainTime);

            yield return new WaitForSeconds(1f);

            _viewRemainTime--;

        } while (_viewRemainTime > 0);

        UpdateUiOfViewTime();
    }
}
