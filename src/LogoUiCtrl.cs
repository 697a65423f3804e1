/*
 * First screen. Awake initializes the ad library for a 720×1280 portrait layout, the PelraRaPlugin
 * ads and the in-app manager, and then chooses the flow. With no saved user id it shows the
 * localized agreement screen and waits for OnClickAgree; otherwise it shows the logo for 1.5
 * seconds and moves to the login UI. Cached front ads are requested only for returning users, once
 * ad init succeeds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// LogoUiCtrl
/// </summary>
public class LogoUiCtrl : MonoBehaviour
{
    public GameObject LogoGo;

    public GameObject AgreeGo;
    public GameObject AgreeUi;

    public UISprite[] agreeSps;

	// Use this for initialization
	void Awake()
    {
        // This event is reached through the class, so it is removed in OnDestroy.
        PelraRaPlugin.InitAdComplete += initAdComplete;
        BC21ADLib.Init(BC21ADLib.Orientation.portrait, new Vector2(720, 1280), Application.systemLanguage);
        Singleton<PelraRaPlugin>.Instance.initAd(Application.systemLanguage);      // Dispatch_Download
        SA.Common.Pattern.Singleton<BecomeInappManager>.Instance.Init();

        CheckAgree();
	}

    void OnDestroy()
    {
        PelraRaPlugin.InitAdComplete -= initAdComplete;
    }

    public void initAdComplete(bool success)
    {
        // キャッシュの広告を表示
        if (success && 
            !string.IsNullOrEmpty(SaveMgr.LoadUserId()))
        {
            BC21ADLib.ReqADFront(true, null);
        }
    }

    public void OnClickTouch()
    {
        Singleton<PelraRaPlugin>.Instance.requestPermission();
        NGUITools.SetActive(AgreeUi, true);
    }

    public void OnClickRuleView()
    {
        // Opens the terms page in English, or in Korean when the system language is Korean.
        string url = "http://terms.provision.example/provision/provision.php?lang=en";
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            url = "http://terms.provision.example/provision/provision.php?lang=ko";
        }
        Application.OpenURL(url);
    }

    public void OnClickAgree()
    {
        NGUITools.SetActive(AgreeGo, false);
        StartCoroutine(ShowLogo());
    }

    void CheckAgree()
    {
        if (string.IsNullOrEmpty(SaveMgr.LoadUserId()))
        {
            UpdateUiOfAgreeUi();
            NGUITools.SetActive(AgreeGo, true);
        }
        else
        {
            StartCoroutine(ShowLogo());
        }
    }

    IEnumerator ShowLogo()
    {
        NGUITools.SetActive(LogoGo, true);
        yield return new WaitForSeconds(1.5f);
        LvEventMgr.SendMoveUiEvent(new LvEventMgr.MoveUiEventArgs(UiId.LoginUi, null));
        NGUITools.SetActive(LogoGo, false);
    }

    void UpdateUiOfAgreeUi()
    {
        for (int i = 0; i < agreeSps.Length; i++)
        {
            // Sprite i gets suffix 0 followed by i+1, so index 0 ends in 01 and index 1 in 02.
            agreeSps[i].spriteName = "privacypolicy_txt_" + ViewFunc.GetLangSpPrefix(Application.systemLanguage) + "0" + (i + 1);
        }
    }
}
