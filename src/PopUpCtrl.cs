/*
 * Base for popups: subclasses override Activate, and OnClickExitBase destroys the popup.
 */
using UnityEngine;

public class PopUpCtrl : MonoBehaviour
{
    public virtual void Init()
    {
    }
    
    public virtual void Activate(PopUpData popUpData = null)
    {
    }
    
    public void OnClickExitBase()
    {
        Destroy(gameObject);
    }
}
