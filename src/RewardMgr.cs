/*
 * Grants rewards to the player through ClCtrl and records what was granted, counts shop purchases,
 * and times the periodic cash reward and the login coin bonus. RewardBase and ExtraReward describe
 * one reward as an int type and value. TakeRewardResult collects granted item ids and non-item
 * rewards for the caller to display. ShopBuyInfo holds one ShopBuyItem per shop id. RewardMgr
 * loads the purchase list and three timestamps from SaveMgr in its constructor and saves each one
 * after changing it. GetGrade, TakeItem and TakeTimeReward pick an entry by walking cumulative
 * probabilities in a settings table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardBase
{
    public int type;
    public int value;

    public RewardBase()
    {
    }

    public RewardType Type
    {
        get
        {
            // An int with no matching RewardType member still casts, and TakeReward then returns
            // an empty result for it.
            return (RewardType)type;
        }
    }
}

public class ExtraReward : RewardBase
{
    /// <summary>
    /// TakeReward fills this with the CharSkin value for skin rewards and with 0 for every other
    /// reward.
    /// </summary>
    public int extraValue;

    public ExtraReward()
    {
    }
}

public class TakeRewardResult
{
    public List<int> takeItemList = new List<int>();
    public List<ExtraReward> rewardList = new List<ExtraReward>();

    public TakeRewardResult()
    {
    }
}

public class ShopBuyItem
{
    public int _id;
    public int _buyCnt;
    public string _dateTime;

    public ShopBuyItem()
    {

    }

    public DateTime DateTime
    {
        get
        {
            // The string is parsed on each read. ShopBuy writes it with DateTime.Now.ToString(),
            // and both the write and the parse use the current culture's format.
            return DateTime.Parse( _dateTime );
        }
    }
}

public class ShopBuyInfo
{
    public List<ShopBuyItem> buyList = new List<ShopBuyItem>();

    public ShopBuyInfo()
    {
    }
}

public class RewardMgr
{
    public ShopBuyInfo _shopBuyInfo { get; private set; }

    public DateTime _timeReward { get; private set; }
    public DateTime _timeRewardViewTime { get; private set; }

    public DateTime _logOutTime { get; private set; }

    /// <summary>
    /// This flag is not saved, so each new RewardMgr allows one login bonus.
    /// </summary>
    private bool _isLoginRewardTake;

    public RewardMgr()
    {
        _shopBuyInfo = SaveMgr.LoadShopBuyInfo();
        _timeReward = SaveMgr.LoadTimeReward();
        _logOutTime = SaveMgr.LoadLogOutTime();
        _timeRewardViewTime = SaveMgr.LoadTimeRewardViewTime();
    }

    public ShopBuyInfo GetShopBuyInfo()
    {
        return _shopBuyInfo;
    }

    public void SetShopBuyInfo( ShopBuyInfo shopBuyInfo )
    {
        _shopBuyInfo = shopBuyInfo;
        SaveMgr.SaveShopBuyInfo( _shopBuyInfo );
    }

    /// <summary>
    /// Coin, Cash, Char and Char_Skin use value; box and grade rewards ignore it. Types not handled
    /// by the switch return an empty result.
    /// </summary>
    public TakeRewardResult TakeReward( RewardType rewardType, int value )
    {
        TakeRewardResult result = new TakeRewardResult();

        switch( rewardType )
        {
            case RewardType.Coin:
                ClCtrl.Instance.CoinChange( value );
                result.rewardList.Add( new ExtraReward { type = (int)rewardType, value = value, extraValue = 0 } );
                break;
            case RewardType.Cash:
                ClCtrl.Instance.CashChange( value );
                result.rewardList.Add( new ExtraReward { type = (int)rewardType, value = value, extraValue = 0 } );
                break;
            // Box types 1 to 3 each give one item of grade 1, 2 or 3, for random parts.
            case RewardType.Item_Box_1:
                result.takeItemList.Add( TakeItem( 1 ) );
                break;
            case RewardType.Item_Box_2:
                result.takeItemList.Add( TakeItem( 2 ) );
                break;
            case RewardType.Item_Box_3:
                result.takeItemList.Add( TakeItem( 3 ) );
                break;
            case RewardType.Item_Grade_2_5:
                RewardBoxGradeProb[] rairGradeData = SettingMgr.Instance._settingData._rewardInfo._rairBoxGrade;
                int grade25 = GetGrade( rairGradeData );
                result.takeItemList.Add( TakeItem( grade25 ) );
                break;
            case RewardType.Item_Grade_3_6:
                RewardBoxGradeProb[] premiumGradeData = SettingMgr.Instance._settingData._rewardInfo._premiumBoxGrade;
                int grade36 = GetGrade( premiumGradeData );
                result.takeItemList.Add( TakeItem( grade36 ) );
                break;
            case RewardType.Item_Grade_2_5_x10:
                RewardBoxGradeProb[] rairGradeData2 = SettingMgr.Instance._settingData._rewardInfo._rairBoxGrade;
                // The x10 boxes grant one fixed-grade item first (grade 4 here, grade 5 for the
                // premium box) and then nine rolled ones, ten ids in all.
                result.takeItemList.Add( TakeItem( 4 ) );

                for( int i = 0;i < 9;i++ )
                {
                    int grade = GetGrade( rairGradeData2 );
                    result.takeItemList.Add( TakeItem( grade ) );
                }
                break;
            case RewardType.Item_Grade_3_6_x10:
                RewardBoxGradeProb[] premiumGradeData2 = SettingMgr.Instance._settingData._rewardInfo._premiumBoxGrade;
                result.takeItemList.Add( TakeItem( 5 ) );

                for( int i = 0;i < 9;i++ )
                {
                    int grade = GetGrade( premiumGradeData2 );
                    result.takeItemList.Add( TakeItem( grade ) );
                }
                break;
            case RewardType.Item_All_Grade_5:
                // Grants one grade 5 item for each ItemParts member except Heart.
                foreach( var itemParts in (ItemParts[])System.Enum.GetValues( typeof( ItemParts ) ) )
                {
                    if( itemParts == ItemParts.Heart )
                    {
                        continue;
                    }

                    ItemDbData itemDbData = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade( itemParts, 5 );
                    int itemId = itemDbData.id;
                    ClCtrl.Instance.AddItem( itemId );
                    result.takeItemList.Add( itemId );
                }
                break;
            case RewardType.Char:
                ClCtrl.Instance.BuyChar( value, true );
                result.rewardList.Add( new ExtraReward { type = (int)rewardType, value = value, extraValue = 0 } );
                break;
            case RewardType.Char_Skin:
                CharSkin skinValue = TakeCharSkin( value );
                result.rewardList.Add( new ExtraReward { type = (int)rewardType, value = value, extraValue = (int)skinValue } );
                break;
            case RewardType.Char_All_Skin:

                List<int> notGetCharList = new List<int>();

                // The candidates are the character ids 3000, 4000 and 5000.
                for( int i = 3000;i <= 5000;i += 1000 )
                {
                    bool isChar = ClCtrl.Instance.IsExistChar( i );
                    if( !isChar )
                    {
                        notGetCharList.Add( i );
                    }
                }

                // When all three are owned, nothing is granted and the result stays empty.
                if( notGetCharList.Count < 1 )
                {
                    Debug.Log( "Char Is All Take!!" );
                }
                else
                {
                    int index = UnityEngine.Random.Range( 0, notGetCharList.Count );
                    int charId = notGetCharList[index];
                    ClCtrl.Instance.BuyChar( charId, true );
                    ClCtrl.Instance.BuySkin( charId, CharSkin.Skin1, true );
                    ClCtrl.Instance.BuySkin( charId, CharSkin.Skin2, true );


                    // All three entries use type Char for the same id. Only extraValue tells them
                    // apart, and it is 0 for the character itself.
                    result.rewardList.Add( new ExtraReward { type = (int)RewardType.Char, value = notGetCharList[index], extraValue = 0 } );
                    result.rewardList.Add( new ExtraReward { type = (int)RewardType.Char, value = notGetCharList[index], extraValue = (int)CharSkin.Skin1 } );
                    result.rewardList.Add( new ExtraReward { type = (int)RewardType.Char, value = notGetCharList[index], extraValue = (int)CharSkin.Skin2 } );
                }
                break;
        }

        return result;
    }

    public void ShopBuy( int shopDbId )
    {
        ShopDbData shopData = DbSingleton<ShopDbMgr>.Instance.GetDbData( shopDbId );

        // Purchases of ShopBuyType.None items are not recorded.
        if( shopData.BuyType != ShopBuyType.None )
        {
            ShopBuyItem buyItem = GetShopBuyItem( shopDbId );
            if( buyItem == null )
            {
                buyItem = new ShopBuyItem {
                _id = shopDbId,
                _buyCnt = 1,
                _dateTime = DateTime.Now.ToString()
                };
                _shopBuyInfo.buyList.Add( buyItem );
            }
            else
            {
                // The timestamp is overwritten on each purchase, so it holds the latest one.
                buyItem._buyCnt += 1;
                buyItem._dateTime = DateTime.Now.ToString();
            }

            SaveMgr.SaveShopBuyInfo( _shopBuyInfo );
        }
    }

    public bool IsPossibleBuyShopItem( int shopDbId )
    {
        ShopBuyItem buyItem = GetShopBuyItem( shopDbId );
        ShopDbData dbData = DbSingleton<ShopDbMgr>.Instance.GetDbData( shopDbId );

        // A purchase is refused when it would grant a character the player already owns, or an
        // all-skin reward when 3000, 4000 and 5000 are all owned.
        for( int i = 0;i < dbData.reward.Length;i++ )
        {
            if( dbData.reward[i].Type == RewardType.Char )
            {
                if( ClCtrl.Instance.IsExistChar( dbData.reward[i].value ) )
                {
                    return false;
                }
            }
            else if( dbData.reward[i].Type == RewardType.Char_All_Skin )
            {
                if( ClCtrl.Instance.IsExistChar( 3000 ) &&
                    ClCtrl.Instance.IsExistChar( 4000 ) &&
                    ClCtrl.Instance.IsExistChar( 5000 ) )
                {
                    return false;
                }
            }
        }

        // Only Accont items have a purchase limit. buyItem is null for an item never bought, so
        // the first purchase is allowed. With buyCount 1, _buyCnt is 1 after one purchase and
        // further buys are refused.
        if( dbData.BuyType == ShopBuyType.Accont && buyItem != null)
        {
            if( buyItem._buyCnt >= dbData.buyCount )
            {
                return false;
            }
        }
        

        return true;

    }

    private ShopBuyItem GetShopBuyItem( int shopDbId )
    {
        // A linear search is enough because ShopBuy keeps at most one entry per id.
        for( int i = 0;i < _shopBuyInfo.buyList.Count;i++ )
        {
            if( _shopBuyInfo.buyList[i]._id == shopDbId )
            {
                return _shopBuyInfo.buyList[i];
            }
        }

        return null;
    }

    private int GetGrade( RewardBoxGradeProb[] gradeProb)
    {
        int prob = 0;
        // Random.Range with int arguments excludes the maximum, so the roll runs from 0 to 1000.
        // With _prob values 700, 250 and 50, a roll of 800 passes 700, stops at 950 and picks the
        // second grade; rolls from 0 to 700 pick the first.
        int random = UnityEngine.Random.Range( 0, 1001 );
        // This first entry is kept when the sum of _prob stays below the roll.
        RewardBoxGradeProb selectGrade = gradeProb[0];

        for( int i = 0;i < gradeProb.Length;i++ )
        {
            prob += gradeProb[i]._prob;

            if( random <= prob )
            {
                selectGrade = gradeProb[i];
                break;
            }
        }

        return selectGrade._grade;
    }

    private int TakeItem( int grade )
    {
        RewardBoxProb[] rewardBoxProp = SettingMgr.Instance._settingData._rewardInfo._rewardBoxProb;

        int prob = 0;
        // The same cumulative walk, on a roll from 0 to 100, chooses the item parts; the grade
        // comes from the caller.
        int random = UnityEngine.Random.Range( 0, 101 );

        RewardBoxProb selectBoxProb = rewardBoxProp[0];

        for( int i = 0;i < rewardBoxProp.Length;i++ )
        {
            prob += rewardBoxProp[i]._prob;
            if( random <= prob )
            {
                selectBoxProb = rewardBoxProp[i];
                break;
            }
        }

        ItemDbData dbData = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade( selectBoxProb._parts, grade );

        // The item is added to the player before its id is returned to the caller.
        ClCtrl.Instance.AddItem( dbData.id );

        return dbData.id;
    }

    private CharSkin TakeCharSkin( int charId )
    {
        Character character = ClCtrl.Instance.GetCharacter( charId );


        CharSkin selectSkinKind = CharSkin.Skin1;

        // A character that already has Skin1 always gets Skin2. Otherwise 1 or 2 is cast to
        // CharSkin at random.
        if( character.hasSkin1 )
        {
            selectSkinKind = CharSkin.Skin2;
        }
        else
        {
            selectSkinKind = (CharSkin)UnityEngine.Random.Range( 1, 3 );
        }


        ClCtrl.Instance.BuySkin( charId, selectSkinKind, true );
        return selectSkinKind;

    }

    public int GetTimeRewardRemainSec()
    {
        // The result is clamped to 0 once the reward time has passed.
        TimeSpan remainTime = _timeReward - DateTime.Now;
        int refreshSec = (int)remainTime.TotalSeconds;
        refreshSec = ( refreshSec >= 0 ) ? refreshSec : 0;
        return refreshSec;
    }

    //결과의 인덱스를 리턴합니다
    public int TakeTimeReward()
    {
        TimeRewardData timeRewardData = SettingMgr.Instance._settingData._rewardInfo._timeRewardInfo;

        DateTime now = DateTime.Now;
        // The next availability time is set and saved before the roll, so the wait is counted from
        // the moment the reward is taken.
        _timeReward = now.AddSeconds( timeRewardData._refreshSec );
        SaveMgr.SaveTimeReward( _timeReward );

        int selectIndex = 0;
        int prob = 0;
        // The roll runs from 0 to 1000 with the same cumulative walk as GetGrade. Index 0 is used
        // if the sum of prob stays below the roll.
        int random = UnityEngine.Random.Range( 0, 1001 );

        for( int i = 0; i < timeRewardData._rewardInfo.Length; i++ )
        {
            prob += timeRewardData._rewardInfo[i].prob;
            if( random <= prob )
            {
                selectIndex = i;
                break;
            }
        }


        // The reward paid is cash equal to the chosen entry's cnt.
        ClCtrl.Instance.CashChange( timeRewardData._rewardInfo[selectIndex].cnt );

        return selectIndex;
        
    }

    public int GetTimeRewarViewTimeRemainSec()
    {
        TimeSpan remainTime = _timeRewardViewTime - DateTime.Now;
        int viewSec = (int)remainTime.TotalSeconds;
        viewSec = ( viewSec >= 0 ) ? viewSec : 0;
        return viewSec;
    }

    public void ResetViewTime()
    {
        TimeRewardData timeRewardData = SettingMgr.Instance._settingData._rewardInfo._timeRewardInfo;

        int viewSec = timeRewardData._viewRefreshSec;

        _timeRewardViewTime = DateTime.Now.AddSeconds( viewSec );

        SaveMgr.SaveTimeRewardViewTime( _timeRewardViewTime );
    }

    public int GetLogInRewardCoin()
    {
        // The flag is set before the time checks, so a call that returns 0 for a short absence
        // still uses up the bonus.
        if(_isLoginRewardTake)
        {
            return 0;
        }

        _isLoginRewardTake = true;

        TimeSpan takeTime = DateTime.Now - _logOutTime;

        int minutes = (int)takeTime.TotalMinutes;
        minutes = (minutes >= 0) ? minutes : 0;
        // Minutes since logout are clamped to the range 0 to 120, and absences under 10 minutes
        // pay nothing.
        minutes = (minutes <= 120) ? minutes : 120;

        int minutesMin = 10;

        if(minutes < minutesMin)
        {
            return 0;
        }

        int sandbagMaxCoin = 0;
        int sandbagId = ClCtrl.Instance.GetSandbagId();
        SandbagDbData sandbagDbData = DbSingleton<SandbagDbMgr>.Instance.GetDbData( sandbagId );

        // The bonus uses the max of the first reward box with type 0; if there is no such box, the
        // bonus is 0.
        for(int i=0; i<sandbagDbData.reward.Count; i++)
        {
            SandbagRewardBox box = sandbagDbData.reward[i];

            if( box.type == 0)
            {
                sandbagMaxCoin = box.max;
                break;
            }
        }

        int charCnt = ClCtrl.Instance.GetCharList().Count;

        // With 3 characters, a box max of 20 and 60 minutes, the bonus is 3 * 20 * 60 * 0.5 = 1800
        // coins. The amount is only returned, not granted here.
        int loginAddCoin = (int)(charCnt * sandbagMaxCoin * minutes * 0.5f);

        return loginAddCoin;
    }
}
