/*
 * Tracks tutorial progress. The constructor loads the saved tutorial list. When the game reports
 * condition types, each unfinished item whose database condition matches is checked and, if met,
 * marked complete. The list is then saved and the new ids go to a tutorial pop-up created on first
 * need. The query methods find items by id or by database active type to decide whether a menu or
 * skill is unlocked. Completion checks read live state from ClCtrl, the database singletons and
 * SettingMgr, so those must be loaded first.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialMgr
{
    /// <summary>
    /// Loaded in the constructor; SetTutorialData replaces it and saves it at once.
    /// </summary>
    TutorialData _tutorialData;
    /// <summary>
    /// Created the first time any tutorial completes, then reused for later completions.
    /// </summary>
    TutorialPopUpCtrl _tutorialPopUpCtrl;

    /// <summary>
    /// A flag that other code sets and reads; nothing in this class acts on it.
    /// </summary>
    bool _uiPopUpActive;

    public TutorialMgr()
    {
        _tutorialData = SaveMgr.LoadTutorialData();
    }

    /// <summary>
    /// Tutorial Data
    /// </summary>
    public TutorialData GetTutorialData( )
    {
        return _tutorialData;
    }
    
    public void SetTutorialData( TutorialData tutorialData )
    {
        _tutorialData = tutorialData;
        SaveMgr.SaveTutorialData( _tutorialData );
    }

    /// <summary>
    /// Tutorial Check
    /// </summary>
    public void CheckTutorial( List<TutorialConditionType> conditionTypeList )
    {
        // Duplicate condition types add no duplicate ids, because an item completed on one pass is
        // skipped on later passes.
        List<int> completeList = new List<int>();
        for (int i = 0; i < conditionTypeList.Count; i++)
        {
            TutorialConditionType conditionType = conditionTypeList[i];
            for (int j = 0; j < _tutorialData._tutorialList.Count; j++)
            {
                TutorialItem item = _tutorialData._tutorialList[j];
                if (IsCompleteTutorial(item, conditionType))
                {
                    item.Complete();
                    completeList.Add(item._id);
                }
            }
        }
        // Saving and the pop-up happen only when at least one item was completed by this call.
        if (completeList.Count > 0)
        {
            SaveMgr.SaveTutorialData(_tutorialData);

            if (_tutorialPopUpCtrl == null)
            {
                // The pop-up is parented under the object tagged PopUp, which must exist.
                GameObject go = PrefabFunc.InstantiatePrefab(PopUpId.TutorialPopUp, GameObject.FindWithTag("PopUp"));
                _tutorialPopUpCtrl = go.GetComponent<TutorialPopUpCtrl>();
                _tutorialPopUpCtrl.Init();
            }
            _tutorialPopUpCtrl.AddList(completeList);
        }
    }

    /// <summary>
    /// The same steps as the list version, for a single condition type.
    /// </summary>
    public void CheckTutorial( TutorialConditionType conditionType )
    {
        List<int> completeList = new List<int>();
        for( int i = 0; i < _tutorialData._tutorialList.Count; i++ )
        {
            TutorialItem item = _tutorialData._tutorialList[i];
            if( IsCompleteTutorial( item, conditionType ) )
            {
                item.Complete();
                completeList.Add( item._id );
            }
        }
        if( completeList.Count > 0 )
        {
            SaveMgr.SaveTutorialData( _tutorialData );

            if( _tutorialPopUpCtrl == null )
            {
                GameObject go = PrefabFunc.InstantiatePrefab( PopUpId.TutorialPopUp, GameObject.FindWithTag( "PopUp" ) );
                _tutorialPopUpCtrl = go.GetComponent<TutorialPopUpCtrl>( );
                _tutorialPopUpCtrl.Init( );
            }
            _tutorialPopUpCtrl.AddList( completeList );
        }
    }

    /// <summary>
    /// An unknown id returns false, the same as an unfinished tutorial.
    /// </summary>
    public bool IsCompletedTutorial( int id )
    {
        for( int i = 0; i < _tutorialData._tutorialList.Count; i++ )
        {
            if( _tutorialData._tutorialList[i]._id == id )
            {
                return _tutorialData._tutorialList[i]._isComplete;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the database id of the first listed item whose condition type matches. When none
    /// matches, it logs the condition type and returns -1.
    /// </summary>
    public int GetIdByConditionType( TutorialConditionType conditionType )
    {
        for( int i = 0; i < _tutorialData._tutorialList.Count; i++ )
        {
            TutorialDbData data = DbSingleton<TutorialDbMgr>.Instance.GetDbData( _tutorialData._tutorialList[i]._id );
            if( data.ConditionType == conditionType )
            {
                return data.id;
            }
        }
        Debug.Log( "Not Exist Condition Type : " + conditionType );
        return -1;
    }

    /// <summary>
    /// The first item whose active type is ActSkill and whose activeValue equals the skill's enum
    /// value decides. A skill with no such item counts as locked.
    /// </summary>
    public bool IsUsePossibleActSkill( ActSkillType actSkillType )
    {
        for( int i = 0; i < _tutorialData._tutorialList.Count; i++ )
        {
            TutorialItem item = _tutorialData._tutorialList[i];
            TutorialDbData data = DbSingleton<TutorialDbMgr>.Instance.GetDbData( item._id );
            if( data.ActiveType == TutorialActiveType.ActSkill &&
                data.activeValue == (int) actSkillType )
            {
                return item._isComplete;
            }
        }
        return false;
    }

    /// <summary>
    /// The first item with this active type decides, so later items of the same type are never
    /// consulted.
    /// </summary>
    public bool IsActiveMenu( TutorialActiveType activeType )
    {
        for( int i = 0; i < _tutorialData._tutorialList.Count; i++ )
        {
            TutorialItem item = _tutorialData._tutorialList[i];
            TutorialDbData data = DbSingleton<TutorialDbMgr>.Instance.GetDbData( item._id );
            if( data.ActiveType == activeType )
            {
                return item._isComplete;
            }
        }
        return false;
    }

    public bool IsUiPopUpActive()
    {
        return _uiPopUpActive;
    }
    
    public void UiPopUpActive( bool isActive )
    {
        _uiPopUpActive = isActive;
    }
    
    bool IsCompleteTutorial( TutorialItem item, TutorialConditionType conditionType )
    {
        TutorialDbData data = DbSingleton<TutorialDbMgr>.Instance.GetDbData( item._id );
        // Completed items and items with another condition type return false at once, so each item
        // can complete only once.
        if (item._isComplete || data.ConditionType != conditionType)
        {
            return false;
        }

        bool isComplete = false;

        switch (data.ConditionType)
        {
            // These conditions are events, and reporting the type is enough to complete them.
            case TutorialConditionType.GameEnter:
            case TutorialConditionType.PunchClick:
            case TutorialConditionType.HpGage:
            case TutorialConditionType.RewardBoxTake:
            case TutorialConditionType.ChallengeSelectEnter:
            case TutorialConditionType.ItemTake:
            case TutorialConditionType.InvenFull:
                {
                    isComplete = true;
                }
                break;
            case TutorialConditionType.TutorialEnd:
                {
                    // conditionValue names a database entry, and this item completes once the
                    // tutorial whose id is that entry's actionValue is complete.
                    TutorialDbData checkDbData = DbSingleton<TutorialDbMgr>.Instance.GetDbData(data.conditionValue);
                    isComplete = IsCompletedTutorial(checkDbData.actionValue);
                }
                break;
            case TutorialConditionType.CharKPowerLv:
                {
                    int initCharId = SettingMgr.Instance._settingData._dataInfo._initCharId;
                    Character character = ClCtrl.Instance.GetCharacter(initCharId);
                    // Compares against conditionValue minus one, so a value of 5 completes at
                    // power level 4 or more.
                    isComplete = (character.powerLv >= data.conditionValue - 1);
                }
                break;
            case TutorialConditionType.CharBuy:
                {
                    isComplete = ClCtrl.Instance.IsExistChar(data.conditionValue);
                }
                break;
            case TutorialConditionType.ChallengeStageClear:
                {
                    int challengeStageId = ClCtrl.Instance.GetChallengeStageId();
                    // Strictly less than, so a value of 3 completes once the current challenge
                    // stage id is 4 or higher.
                    isComplete = (data.conditionValue < challengeStageId);
                }
                break;
            case TutorialConditionType.ChallengeTitle:
                {
                    // The count is the number of entries in the challenge history list.
                    int titleCnt = ClCtrl.Instance.GetChallengeHistory()._list.Count;
                    isComplete = (titleCnt >= data.conditionValue);
                }
                break;
            case TutorialConditionType.PvPLose:
                {
                    int pvpLoseCnt = ClCtrl.Instance.GetPvPInfo()._loseCnt;
                    isComplete = (pvpLoseCnt >= data.conditionValue);
                }
                break;
            case TutorialConditionType.ChallengeLose:
                {
                    int challengeLoseCnt = ClCtrl.Instance.GetChallengeBaseInfo().loseCnt;
                    isComplete = (challengeLoseCnt >= data.conditionValue);
                }
                break;
            case TutorialConditionType.SandbagCheck:
                {
                    int charId = SettingMgr.Instance._settingData._dataInfo._initCharId;
                    Character character = ClCtrl.Instance.GetCharacter(charId);
                    // Completes only when the power level test passes and the coin total covers
                    // the current sandbag's lvUpCost. For example, a cost of 500 needs at least
                    // 500 coins.
                    bool isExistchar = (character.powerLv >= data.conditionValue - 1);
                    int sandbagId = ClCtrl.Instance.GetSandbagId();
                    SandbagDbData sandbagDbData = DbSingleton<SandbagDbMgr>.Instance.GetDbData(sandbagId);
                    int sandbagMaxLvCost = sandbagDbData.lvUpCost;
                    bool isExistCash = (ClCtrl.Instance.GetCoin() >= sandbagMaxLvCost);
                    isComplete = (isExistchar && isExistCash);
                }
                break;
        }

        // Condition types not handled in the switch leave the item incomplete.
        return isComplete;
    }
}
