/*
 * Base for UI controllers: empty Init and Activate hooks, plus show or hide through NGUITools.
 */
using UnityEngine;

public class IUiData { }

public class UiCtrl : MonoBehaviour
{
    public virtual void Init() { }
    public virtual void Activate(IUiData uiData = null) { }

    public void SetActive(bool isActive = true)
    {
        NGUITools.SetActive(gameObject, isActive);
    }
}
