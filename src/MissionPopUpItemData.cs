/// <summary>
/// Pairs the shared scroll view with the mission type one row displays.
/// </summary>
public class MissionPopUpItemData
{
    public MissionPopUpItemData(UIScrollView scrollView, MissionType type)
    {
        _scrollView = scrollView;
        _type = type;
    }
    
    public UIScrollView _scrollView { get; private set; }
    public MissionType _type { get; private set; }
}
