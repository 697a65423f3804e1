/// <summary>
/// The shop screen, opened over the battle or challenge screen with Activate(ShopUiData).
/// </summary>
public class ShopUiCtrl : UiCtrl
{
}
