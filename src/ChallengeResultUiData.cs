/// <summary>
/// 챌린지 결과 UI 데이터
/// </summary>
public class ChallengeResultUiData : IUiData
{
    /// <summary>
    /// Every value is set here and only read afterwards. ChallengeBattleUiCtrl fills them from its
    /// area and round labels, the first user character's heart value and the granted reward.
    /// </summary>
    public ChallengeResultUiData(ChallengeMode mode, Result result, string areaName, string roundName, int heartValue, StageReward reward)
    {
        this._mode = mode;
        this._result = result;
        this._areaName = areaName;
        this._roundName = roundName;
        this._heartValue = heartValue;
        this._reward = reward;
    }

    public ChallengeMode _mode { get; private set; }

    /// <summary>
    /// 승패 결과
    /// </summary>
    public Result _result { get; private set; }

    public string _areaName { get; private set; }

    public string _roundName { get; private set; }

    public int _heartValue { get; private set; }

    public StageReward _reward { get; private set; }
}
