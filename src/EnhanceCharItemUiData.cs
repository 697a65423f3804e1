/// <summary>
/// Carries the character id, enhancement type and scroll view that EnhanceCharItemUiCtrl.Activate
/// reads; the values are fixed at construction.
/// </summary>
public class EnhanceCharItemUiData : IUiData
{
	public EnhanceCharItemUiData( int charId, CharEnhanceType enhanceType, UIScrollView scrollView )
	{
		_charId = charId;
		_enhanceType = enhanceType;
		_scrollView = scrollView;
	}
	
	public int _charId { private set; get; }
	public CharEnhanceType _enhanceType { private set; get; }
	public UIScrollView _scrollView { private set; get; }
}
