/*
 * Keeps per-battle flags: one on/off state for each ActSkillType value and the current
 * SandbagStatus, read and written through plain getters and setters.
 */
using System.Collections.Generic;

//************************
// 전투를 전반적으로 관리한다.
//************************
public class BattleMgr
{
	//***********************
	// Variables
	//***********************
	public Dictionary<ActSkillType, bool> _actSkillStatus = new Dictionary<ActSkillType, bool>();
	public SandbagStatus _sandbagStatus;

	//***********************
	// Constructor
	//***********************
	public BattleMgr()
	{
		Init();
	}
	public void Init()
	{
		// Sets every ActSkillType value to false, so GetActSkillStatus finds a key for each
		// defined enum value; calling Init again clears any active skill.
		foreach (ActSkillType type in System.Enum.GetValues(typeof(ActSkillType)))
		{
			_actSkillStatus[type] = false;
		}
	}

	public bool GetActSkillStatus(ActSkillType type)
	{
		return _actSkillStatus[type];
	}
	public void SetActSkillStatus(ActSkillType type, bool isActSkillActive)
	{
		_actSkillStatus[type] = isActSkillActive;
	}

	public SandbagStatus GetSandbagStatus()
	{
		return _sandbagStatus;
	}
	public void SetSandbagStatus(SandbagStatus status)
	{
		_sandbagStatus = status;
	}
}
