/// <summary>
/// Record for one active skill: identifiers, caption ids, level table id, value and its type enum.
/// </summary>
public class ActSkillDbData
{
    public int id;
    public int skillType;
    public string nameCapId;
    public string descCapId;
    public int lvId;
    public int value;

    public ActSkillType SkillType
    {
        get { return (ActSkillType)skillType; }
    }
}
