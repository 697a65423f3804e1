// Stand-ins for the ad plugins (BC21ADLib, PelraRaPlugin, BecomeAdPlugin, BecomeOfferwallAds,
// Day7VideoAdManager): they show nothing and print what was asked. Ad init reports success, the
// front ad counts as closed, a video ad finishes at once and calls back, as a test ad does.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class BC21ADLib
{
    public enum Orientation
    {
        portrait = 0,
        landscape = 1
    }

    public enum AniType
    {
        position = 0,
        scale = 1
    }

    public enum Domain { }

    public static Orientation orientation;
    public static Domain domain;
    public static CanvasScaler Cs = new CanvasScaler();
    public static bool IsClosedADFront = true;
    static bool _isShowIcon;

    public static void Init(Orientation orientation, Vector2 referenceResolution, SystemLanguage language)
    {
        BC21ADLib.orientation = orientation;
        Cs.referenceResolution = referenceResolution;
        Debug.Log("Ad init " + orientation + " " + language);
    }

    public static void ReqADFront(bool show, Action onClose)
    {
        Debug.Log("Ad front (closed)");
        onClose?.Invoke();
    }

    public static void ReqADIcon(bool show)
    {
        _isShowIcon = show;
        Debug.Log("Ad icon " + (show ? "shown" : "hidden"));
    }

    public static void HideADIcon()
    {
        ReqADIcon(false);
    }

    public static bool IsShowAdIcon()
    {
        return _isShowIcon;
    }

    public static void ReqADMid(AniType aniType) { Debug.Log("Ad mid " + aniType); }
    public static void ReqADIngameIcon(Vector2 position) { Debug.Log("Ad in-game icon " + position); }
    public static void ReqADEnd() { Debug.Log("Ad end"); }
}

public class PelraRaPlugin : MonoBehaviour
{
    public static event Action<bool> InitAdComplete;

    public void initAd(SystemLanguage language)
    {
        Debug.Log("PelraRa init " + language);
        InitAdComplete?.Invoke(true);
    }

    public bool isUsePelraRa() { return true; }
    public void requestPermission() { Debug.Log("PelraRa permission asked"); }
}

public class BecomeAdPlugin : MonoBehaviour
{
    public static event Action<bool> InitAdComplete;

    public void initAd(SystemLanguage language)
    {
        Debug.Log("BecomeAd init " + language);
        InitAdComplete?.Invoke(true);
    }

    public bool isUseBecomeAd() { return true; }
}

public class BecomeOfferwallAds
{
    public static BecomeOfferwallAds Instance { get; } = new BecomeOfferwallAds();

    public void ShowOfferwall1() { Debug.Log("Offerwall 1"); }
    public void ShowOfferwall2() { Debug.Log("Offerwall 2"); }
    public void ShowOfferwall3() { Debug.Log("Offerwall 3"); }
    public void ShowOfferwall4() { Debug.Log("Offerwall 4"); }
}

public class Day7VideoAdManager
{
    public static Day7VideoAdManager Instance { get; } = new Day7VideoAdManager();

    public void ShowVideoAd(Action onFinished)
    {
        Debug.Log("Video ad (finished)");
        onFinished?.Invoke();
    }
}
