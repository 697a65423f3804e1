/// <summary>
/// Immutable bundle of the PvP character, stage type and sorting order that PvPCharUiCtrl.Activate
/// reads.
/// </summary>
public class PvPCharUiData : IUiData
{
    public PvPCharUiData(PvPCharacter pvpChar, StageType stageType, int sortingOrder)
    {
        _pvpChar = pvpChar;
        _stageType = stageType;
        _sortingOrder = sortingOrder;
    }

    public PvPCharacter _pvpChar { private set; get; }
    public int _sortingOrder { private set; get; }
    public StageType _stageType { private set; get; }
}
