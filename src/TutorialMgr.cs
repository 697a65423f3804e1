/*
 * Tracks tutorial completion by tutorial DB id and grants each tutorial's DB-listed rewards when
 * it completes. TutorialData.Init builds the list with every id marked incomplete.
 * TutorialItem.Complete pays the rewards through ClCtrl and reports the tutorial id to Adbrix as a
 * custom cohort.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IgaworksUnityAOS;

public class TutorialItem
{
    public int _id;
    public bool _isComplete;

    public TutorialItem()
    {

    }
    //완료처리
    public void Complete()
    {
        _isComplete = true;

        TutorialDbData dbData = DbSingleton<TutorialDbMgr>.Instance.GetDbData( _id );

        for( int i = 0; i < dbData.reward.Count; i++ )
        {
            // Each reward gets its own popup: the item result popup if it granted items, otherwise
            // the reward popup, and nothing if it granted neither. _isComplete is set but not
            // checked, so each call grants the rewards again.
            TakeRewardResult result = ClCtrl.Instance.TakeReward( dbData.reward[i].Type, dbData.reward[i].value );

            if( result.takeItemList.Count > 0 )
            {
                PopUpMgr.Instance.SendToPopUp( PopUpId.ItemBoxBuyResultPopUp, new ItemBoxBuyResultPopUpData( result.takeItemList ) );
            }
            else if( result.rewardList.Count > 0 )
            {
                PopUpMgr.Instance.SendToPopUp( PopUpId.RewardTakePopUp, new RewardTakePopUpData( CapDbMgr.GetCap( "congratulation" ), result.rewardList ) );
            }

        }

        IgaworksUnityPluginAOS.Adbrix.setCustomCohort( IgaworksUnityPluginAOS.CohortVariable.COHORT_1, _id.ToString() );
    }
}


public class TutorialData
{
    public List<TutorialItem> _tutorialList = new List<TutorialItem>();
    
    public TutorialData()
    {
    }
    

    public void Init()
    {
        Dictionary<int, TutorialDbData> dic = DbSingleton<TutorialDbMgr>.Instance.GetDbDataDic();

        // Items are appended without clearing the list, so a second call adds each id again.
        foreach( int id in dic.Keys)
        {
            TutorialItem item = new TutorialItem {
            _id = id,
            _isComplete = false
            };

            _tutorialList.Add( item );
        }
    }
}
