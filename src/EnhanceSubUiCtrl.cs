/*
 * Base for enhance sub-screens, giving the sprite names for selected and unselected tab
 * backgrounds and a close action.
 */
using UnityEngine;

/// <summary>
/// Enhance(SubUI)制御
/// </summary>
public class EnhanceSubUiCtrl : UiCtrl
{
    protected const string SelectCharBackSpName = "popup_Btn_2nd01";
    protected const string UnSelectCharBackSpName = "popup_Btn_2nd00";
    protected const string SelectSkinBackSpName = "popup_Btn_3rd01";
    protected const string UnSelectSkinBackSpName = "popup_Btn_3rd00";

    /// <summary>
    /// Closeボタン押下
    /// </summary>
    public void OnClickClose()
    {
        // Destroying the whole screen object also runs this component's OnDestroy cleanup.
        Destroy(gameObject);
    }
}
