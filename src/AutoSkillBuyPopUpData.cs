/*
 * Carries an auto skill popup's duration, cash cost, skill type and result callback, all set once
 * in the constructor.
 */
using UnityEngine;

public class AutoSkillBuyPopUpData : PopUpData
{
	public int _time { get; private set; }
	public int _cost { get; private set; }
	public ActSkillType _type { get; private set; }
	public SkillBuyCallBack _buyCb { get; private set; }

	public AutoSkillBuyPopUpData(int time, int cost, ActSkillType type, SkillBuyCallBack buyCb)
	{
		_time = time;
		_cost = cost;
		_type = type;
		_buyCb = buyCb;
	}
}
