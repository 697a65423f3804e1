/*
 * Shows one toast message. Init sets the text and a color by status, restarts the slide and fade
 * tweens from the beginning, and activates the object. AnimEnd hides it and clears _isShow. IsShow
 * reports whether a toast is still on screen, and it stays true until AnimEnd runs.
 */
using UnityEngine;

public class ToastCtrl : MonoBehaviour {
    [SerializeField]
    public UILabel _msgLb = null;

    [SerializeField]
    public TweenPosition _tweenPosition = null;

    [SerializeField]
    public TweenAlpha _tweenAlpha = null;

    [SerializeField]
    public Color _positiveColor = Color.clear;

    [SerializeField]
    public Color _negativeColor = Color.clear;

    private bool _isShow = false;

    public void Init(string msg, ToastStatus status) {
        _isShow = true;
        _msgLb.text = msg;
        _msgLb.color = (status == ToastStatus.Positive) ? _positiveColor : _negativeColor;

        // Resetting before playing lets a toast that is reused mid-animation start over from its
        // first frame.
        _tweenPosition.ResetToBeginning();
        _tweenPosition.PlayForward();
        _tweenAlpha.ResetToBeginning();
        _tweenAlpha.PlayForward();
        NGUITools.SetActive(gameObject, true);
    }

    public void AnimEnd() {
        _isShow = false;
        NGUITools.SetActive(gameObject, false);
    }

    public bool IsShow() {
        return _isShow;
    }
}
