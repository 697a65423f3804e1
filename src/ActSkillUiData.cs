/// <summary>
/// Empty marker data for the skill panel, plus an immutable skill id and level pair for each
/// button.
/// </summary>
public class ActSkillUiData : IUiData
{
}

public class ActSkillItemUiData : IUiData
{
    public ActSkillItemUiData(int actSkillId, int actSkillLv)
    {
        _actSkillId = actSkillId;
        _actSkillLv = actSkillLv;
    }

    public int _actSkillId { private set; get; }
    public int _actSkillLv { private set; get; }
}
