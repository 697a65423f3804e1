/// <summary>
/// 챌린지 배틀 UI 데이터
/// </summary>
public class ChallengeBattleUiData : IUiData
{
    /// <summary>
    /// Carries the mode chosen on the main screen, which decides enemy source, labels and reward.
    /// </summary>
    public ChallengeBattleUiData(ChallengeMode mode)
    {
        this._mode = mode;
    }

    public ChallengeMode _mode { get; private set; }
}
