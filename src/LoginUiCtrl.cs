/*
 * Runs the title screen: it sets the localized title, requests the ad icon, starts Facebook and
 * the network login, and shows a coupon button when the plugin allows it. The touch prompt
 * replaces the loading indicator only once both _isLogin and _isShowAd are true. The login
 * callback, the revision check and Update each call CheckTouchScreen to test this again. A start
 * tap plays the punch effects, saves user info and, after a short delay, builds the top UI and
 * moves to the battle UI, while the Facebook button links the account.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// ログインUI制御
/// </summary>
public class LoginUiCtrl : UiCtrl
{
    public GameObject _punchRoot;
    public GameObject _touchScreenGo;
    public GameObject _loadingGo;
    public GameObject _facebookGo;
    public GameObject _couponGo;
    public UISprite _titleSp;

    /// <summary>
    /// Tap lock shared by start and Facebook; start never clears it, and Facebook linking clears it
    /// in FaceBookLinkEnd.
    /// </summary>
    bool _isClick = false;
    bool _isLogin = false;
    /// <summary>
    /// Set by Update, either at once on a first launch or when the front ad is closed.
    /// </summary>
    bool _isShowAd = false;


    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        InitValues();
        // Hidden until LoginCallBack knows whether the user is already linked.
        NGUITools.SetActive(_facebookGo, false);
        SoundMgr.Instance.PlayBgm("MainBgm");

        // Login
        Singleton<NetworkMgr>.Instance.Login(LoginCallBack);
    }

    /// <summary>
    /// Polled every frame. With no saved user id, _isShowAd becomes true without a redraw here, so
    /// the prompt waits for the login callback's CheckTouchScreen; otherwise closing the front ad
    /// sets the flag and redraws once.
    /// </summary>
    void Update()
    {
        // 「 2014/09/11 上限広告消滅を14日無効対応 」ここから
        // 初回起動のみの場合、すぐにタッチ可能 
        if (string.IsNullOrEmpty(SaveMgr.LoadUserId()))
        {
            _isShowAd = true;
        }
        if (!_isShowAd && BC21ADLib.IsClosedADFront)
        {
            _isShowAd = true;
            // タッチ画面切り替え
            CheckTouchScreen();
        }
        // 「 2014/09/11 上限広告消滅を14日無効対応 」ここまで
    }

    /// <summary>
    /// 初期化(値)
    /// </summary>
    void InitValues()
    {
        // タイトルロゴ
        _titleSp.spriteName = "title_" + ViewFunc.GetLangSpPrefix(Application.systemLanguage);
        _titleSp.MakePixelPerfect();

        // 広告アイコン
        BC21ADLib.ReqADIcon(true);

        //Facebook Init
        FacebookInit();

        UpdateUiOfCoupon();

        // 初期画面切り替え
        CheckTouchScreen();
    }

    void UpdateUiOfCoupon()
    {
        bool isCoupon = Singleton<PelraRaPlugin>.Instance.isUsePelraRa();
        NGUITools.SetActive(_couponGo, isCoupon);
    }

    /// <summary>
    /// ログインコールバック
    /// </summary>
    public void LoginCallBack(ParseErrorMessage result)
    {
        // Marks login done, which is one of the two conditions for the touch prompt.
        _isLogin = true;

        bool isFbUser = Singleton<NetworkMgr>.Instance.IsFacebookUser();
        NGUITools.SetActive(_facebookGo, !isFbUser);

        // Check NewRevision
        Singleton<NetworkMgr>.Instance.IsNewRev((networkInfo) =>
        {
            if (networkInfo != null)
            {
                // A server revision above the app's _androidRev shows the new-version popup, and
                // the prompt check runs when it closes; every other path checks at once.
                if (networkInfo.Rev > SettingMgr.Instance._appData._androidRev)
                {
                    PopUpMgr.Instance.SendToPopUp(PopUpId.NewVerPopUp, new NewVerPopUpData(networkInfo.IsForce,
                        popUpCb =>
                        {
                            CheckTouchScreen();
                        }));
                }
                else
                {
                    CheckTouchScreen();
                }
            }
            else
            {
                CheckTouchScreen();
            }
        });
    }

    public void NewRevCancelCb(BaseCallBackResult result)
    {
    }

    public void NewRevMoveCb(BaseCallBackResult result)
    {
    }

    /// <summary>
    /// Startボタン押下
    /// </summary>
    public void OnClickStart()
    {
        // 2重クリック防止 & ログイン失敗防止 & 「 2014/09/11 上限広告消滅を14日無効対応 」(広告表示後)をタッチ可能
        if (!_isClick && _isLogin && _isShowAd)
        {
            // Set before the animation so a second tap during the delay is ignored.
            _isClick = true;

            GetComponent<Animation>().Play("LoginPunch");
            PrefabFunc.InstantiatePrefab(SpineId.TitlePunch, _punchRoot);
            SoundMgr.Instance.PlaySound("CharSkillBeat");

            //save user info
            Singleton<NetworkMgr>.Instance.SaveUserInfo();
            StartCoroutine(DelayStart());
        }
    }

    /// <summary>
    /// couponボタン押下
    /// </summary>
    public void OnClickCoupon()
    {
        // Created under this screen's parent, so the coupon UI becomes a sibling of the login UI.
        GameObject go = PrefabFunc.InstantiatePrefab(UiId.CouponUi, transform.parent.gameObject);
        go.GetComponent<CouponUiCtrl>().Activate(null);
    }

    void CheckTouchScreen()
    {
        if (_isLogin && _isShowAd)
        {
            NGUITools.SetActive(_loadingGo, false);
            NGUITools.SetActive(_touchScreenGo, true);
        }
        else
        {
            NGUITools.SetActive(_loadingGo, true);
            NGUITools.SetActive(_touchScreenGo, false);
        }
    }

    IEnumerator DelayStart()
    {
        // Waits 0.9 seconds (1.5 minus 0.6) before leaving the title.
        yield return new WaitForSeconds(1.5f - 0.6f);
        // TopUi is parented to the object tagged Ui and gets Init before Activate.
        UiCtrl topCtrl = PrefabFunc.InstantiatePrefab(UiId.TopUi, GameObject.FindWithTag("Ui")).GetComponent<UiCtrl>();
        topCtrl.Init();
        topCtrl.Activate(null);

        BC21ADLib.HideADIcon();

        LvEventMgr.SendMoveUiEvent(new LvEventMgr.MoveUiEventArgs(UiId.BattleMainUi, null));
    }

    #region Facebook

    /// <summary>
    /// Facebookボタン押下
    /// </summary>
    public void OnClickFaceBook()
    {
        if (!_isClick)
        {
            _isClick = true;
            // Asks only for the public_profile permission; AuthCallback handles the result.
            FB.LogInWithReadPermissions(new List<string>() { "public_profile" }, AuthCallback);
        }
    }

    /// <summary>
    /// Facebook初期化
    /// </summary>
    public void FacebookInit()
    {
        // Init runs once per app session; later visits only send the activation event.
        if (!FB.IsInitialized)
        {
            //Init Facebook
            FB.Init(FacebookInitCallBack, OnHideUnity);
        }
        else
        {
            //Already Init Facebook
            FB.ActivateApp();
        }
    }

    /// <summary>
    /// FBの初期化完了時、初回時の認証
    /// </summary>
    public void FacebookInitCallBack()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            Debug.Log("Is Facebook LoggedIn = " + FB.IsLoggedIn);
        }
        else
        {
            Debug.Log("Facebook Init fail.");
        }
    }

    /// <summary>
    /// Facebookアプリのアクティブ状態が切り替わった際の処理
    /// </summary>
    public void OnHideUnity(bool isGameShown)
    {
    }

    /// <summary>
    /// Facebookのログイン後にアカウント情報を取得
    /// </summary>
    void AuthCallback(ILoginResult authResult)
    {
        // The token's user id is checked with the server. An existing id asks through a popup
        // whether to link, a missing id is saved, and a network error shows a toast; every handled
        // result and a failed login end in FaceBookLinkEnd.
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details 
            string fbUserId = authResult.AccessToken.UserId;


            // FacebookIDチェック
            Singleton<NetworkMgr>.Instance.IsFaceBookIdExist(fbUserId, result =>
            {
                if (result == BaseCallBackResult.Pass)      // IDが存在
                {
                    PopUpMgr.Instance.SendToPopUp(PopUpId.FaceBookLinkPopUp, new FaceBookLinkPopUpData(fbUserId,
                        popUpCb =>
                        {
                            FaceBookLinkEnd();
                        }));
                }
                else if (result == BaseCallBackResult.Fail) // ID未存在
                {
                    // FacebookID保存
                    Singleton<NetworkMgr>.Instance.SaveFaceBookId(fbUserId, saveFbIdResult =>
                    {
                        FaceBookLinkEnd();
                    });
                }
                else if (result == BaseCallBackResult.Error)
                {
                    // Network Error Msg
                    PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("network_error"), ToastStatus.Negative);
                    // Finish LinkFacebook
                    FaceBookLinkEnd();
                }
            });
        }
        else
        {
            PopUpMgr.Instance.SendToastMsg(CapDbMgr.GetCap("facebook_link_fail"), ToastStatus.Negative);
            FaceBookLinkEnd();
        }
    }

    void FaceBookLinkEnd()
    {
        // Releases the tap lock and hides the Facebook button once the user is linked.
        _isClick = false;
        bool isFbUser = Singleton<NetworkMgr>.Instance.IsFacebookUser();
        NGUITools.SetActive(_facebookGo, !isFbUser);
    }
    #endregion
}
