/*
 * Holds the coin amount to grant and the callback told once it is granted.
 */
using UnityEngine;

public class LoginRewardPopUpData : PopUpData
{
    public LoginRewardPopUpData(int rewardCoin, BaseCallBack resultCb)
    {
        _rewardCoin = rewardCoin;
        _resultCb = resultCb;
    }
    
    public int _rewardCoin { get; private set; }
    public BaseCallBack _resultCb { get; private set; }
}
