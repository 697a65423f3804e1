using System.Collections;
using UnityEngine;

/// <summary>
/// A floating number (damage, coin or cash got): shown at a position for _showTime seconds, then
/// hidden until Init reuses it.
/// </summary>
public class LabelCtrl : MonoBehaviour
{
    public UILabel _label;
    public float _showTime = 1f;

    bool _isActive;

    public void Init(string text, Vector3 pos)
    {
        _label.text = text;
        transform.localPosition = pos;
        _isActive = true;
        NGUITools.SetActive(gameObject, true);
        StartCoroutine(HideCor());
    }

    IEnumerator HideCor()
    {
        yield return new WaitForSeconds(_showTime);
        _isActive = false;
        NGUITools.SetActive(gameObject, false);
    }

    public bool IsActive()
    {
        return _isActive;
    }
}
