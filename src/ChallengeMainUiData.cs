public class ChallengeMainUiData : IUiData
{
    /// <summary>
    /// Result is None when the screen is entered without a finished battle.
    /// </summary>
    public ChallengeMainUiData(ChallengeMode mode, Result result)
    {
        _mode = mode;
        _result = result;
    }

    /// <summary>
    /// 챌린지 모드
    /// </summary>
    public ChallengeMode _mode { get; private set; }

    /// <summary>
    /// 승패 결과
    /// </summary>
    public Result _result { get; private set; }
}
