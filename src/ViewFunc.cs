/*
 * Static helpers that turn game enums and ids into view data: sprite names, localized captions
 * through CapDbMgr, render-order offsets, time strings, language prefixes and ranking field names.
 * Several read live player state from ClCtrl.Instance at call time, such as owned characters,
 * coin, cash and challenge history, so the same call can return different results as that state
 * changes. Character placement first checks which of ids 2000, 3000, 4000 and 5000 are owned and
 * picks a CharPosType. GetCharRenderque then maps that type to a depth offset. Enhancement checks
 * combine level-table lookups from DbSingleton managers with the player's current currency.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public static class ViewFunc
{
    /// <summary>
    /// Maps a reward type to a sprite name; the three item boxes and the character skin share one
    /// sprite. Unlisted types are logged and return an empty string.
    /// </summary>
    public static string GetRewardSpName(RewardType type)
    {
        string retStr = string.Empty;

        switch(type)
        {
            case RewardType.Coin:
                retStr = "object_coin";
                break;
            case RewardType.Cash:
                retStr = "object_diamond";
                break;
            case RewardType.Item_Box_1:
                retStr = "shop_Obj00";
                break;
            case RewardType.Item_Box_2:
                retStr = "shop_Obj00";
                break;
            case RewardType.Item_Box_3:
                retStr = "shop_Obj00";
                break;
            case RewardType.Char_Skin:
                retStr = "shop_Obj00";
                break;
            default:
                Debug.Log("This Type Is None Reward Box : " + type);
                break;
        }

        return retStr;
    }

    /// <summary>
    /// Builds a display caption for a reward. For coin and cash, the currency caption and the count
    /// (grouped by thousands, so 1234567 becomes 1,234,567 with the current culture's separator,
    /// and 0 stays 0) are both passed into the value_space caption. Box and skin rewards ignore
    /// count. Unlisted types are logged and return empty.
    /// </summary>
    public static string GetRewardName(RewardType type, int count)
    {
        string retStr = string.Empty;

        switch (type)
        {
            case RewardType.Coin:
                string coinStr = CapDbMgr.GetCap("coin");
                string valueCoinStr = string.Format("{0:##,##0}", count);
                retStr = CapDbMgr.GetCap("value_space", coinStr, valueCoinStr);
                break;
            case RewardType.Cash:
                string cashStr = CapDbMgr.GetCap("cash");
                string valueCashStr = string.Format("{0:##,##0}", count);
                retStr = CapDbMgr.GetCap("value_space", cashStr, valueCashStr);
                break;
            case RewardType.Item_Box_1:
                retStr = CapDbMgr.GetCap("item_box_1");
                break;
            case RewardType.Item_Box_2:
                retStr = CapDbMgr.GetCap("item_box_2");
                break;
            case RewardType.Item_Box_3:
                retStr = CapDbMgr.GetCap("item_box_3");
                break;
            case RewardType.Char_Skin:
                retStr = CapDbMgr.GetCap("char_skin_gift");
                break;
            default:
                Debug.Log("This Type Is None Reward Box : " + type);
                break;
        }

        return retStr;
    }

    /// <summary>
    /// Applies a stage reward to the player's balance using its value; only Coin and Cash change
    /// anything, and other reward types pass through untouched.
    /// </summary>
    public static void TakeStageReward(StageReward stageReward)
    {
        if (stageReward.Type == RewardType.Coin)
        {
            ClCtrl.Instance.CoinChange(stageReward.value);
        }
        else if (stageReward.Type == RewardType.Cash)
        {
            ClCtrl.Instance.CashChange(stageReward.value);
        }
    }

    /// <summary>
    /// Chooses a placement for charId from which other characters the player owns. Example: charId
    /// 3000 with 5000 owned gives Beat_BeatKJelly; without 5000 it gives Beat_BeatK.
    /// </summary>
    public static CharPosType GetCharPosType(int charId)
    {
        CharPosType retType = CharPosType.Invalid;
        // Each flag is a full scan of the owned list, and all four run even though any one branch
        // below reads at most three of them.
        bool isKObj = IsContainChar(2000);
        bool isBeatObj = IsContainChar(3000);
        bool isBoomObj = IsContainChar(4000);
        bool isJellyObj = IsContainChar(5000);

        // Beat and Jelly both owned give the full lineup, as they do for Beat and Jelly below;
        // otherwise Beat outranks Jelly, which outranks the K-only pairing.
        if (charId == 1000)
        {
            if(isBeatObj == true && isJellyObj == true)
            {
                retType = CharPosType.K_BeatKJelly;
            }
            else if (isBeatObj == true)
            {
                retType = CharPosType.K_BeatK;
            }
            else if (isJellyObj == true)
            {
                retType = CharPosType.K_KJelly;
            }
            else if (isKObj == true)
            {
                retType = CharPosType.K_K;
            }
            else
            {
                retType = CharPosType.K_Alone;
            }
        }
        else if (charId == 2000)
        {
            if(isBoomObj == true)
            {
                retType = CharPosType.Mask_BoomMask;
            }
            else
            {
                retType = CharPosType.Mask_Alone;
            }
        }
        else if (charId == 3000)
        {
            // For Beat only Jelly ownership is checked; whether K is owned makes no difference
            // here.
            if(isJellyObj == true)
            {
                retType = CharPosType.Beat_BeatKJelly;
            }
            else
            {
                retType = CharPosType.Beat_BeatK;
            }
        }
        else if (charId == 4000)
        {
            // Boom has a single placement whatever else is owned.
            retType = CharPosType.Boom_BoomMask;
        }
        else if (charId == 5000)
        {
            // For Jelly only Beat ownership is checked.
            if(isBeatObj == true)
            {
                retType = CharPosType.Jelly_BeatKJelly;
            }
            else
            {
                retType = CharPosType.Jelly_KJelly;
            }
        }

        // Any id other than the five above leaves Invalid, which is logged and then returned like
        // any other result.
        if(retType == CharPosType.Invalid)
        {
            Debug.Log("Invalid Pos Char Id : " + charId);
            return retType;
        }
        
        return retType;
    }

    /// <summary>
    /// Linear search of ClCtrl's current character list by id; returns true on the first match and
    /// false for an empty list.
    /// </summary>
    static bool IsContainChar(int charId)
    {
        List<Character> charCtrlList = ClCtrl.Instance.GetCharList();

        for (int i = 0; i < charCtrlList.Count; i++)
        {
            if (charCtrlList[i].id == charId)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns a render-queue offset for a placement. The listed placements get -5, 10 or 20;
    /// anything else, including Invalid, gets 5. Example: Jelly_BeatKJelly gets 20 and K_BeatK gets
    /// 10, so within their groups Jelly has the larger offset.
    /// </summary>
    public static int GetCharRenderque(CharPosType posType)
    {
        int digit = 5;

        switch (posType)
        {
            case CharPosType.K_KJelly:
            case CharPosType.Beat_BeatK:
            case CharPosType.Beat_BeatKJelly:
            case CharPosType.Boom_BoomMask:
                digit = -5;
                break;
            case CharPosType.Jelly_KJelly:
            case CharPosType.K_BeatK:
                digit = 10;
                break;
            case CharPosType.Jelly_BeatKJelly:
                digit = 20;
                break;
            default:
                digit = 5;
                break;
        }

        return digit;
    }

    /// <summary>
    /// Maps an active skill to its icon sprite name. The icon numbering does not follow the order
    /// of the checks: ShoulderBoom uses 02 and BigMask uses 03. Unlisted skills give an empty
    /// string.
    /// </summary>
    public static string GetActSkillSpriteName(ActSkillType actSkillType)
    {
        string retStr = string.Empty;

        if(actSkillType == ActSkillType.FirePunch)
        {
            retStr = "skill_icon_01";
        }
        else if (actSkillType == ActSkillType.BigMask)
        {
            retStr = "skill_icon_03";
        }
        else if (actSkillType == ActSkillType.BeatPop)
        {
            retStr = "skill_icon_04";
        }
        else if (actSkillType == ActSkillType.ShoulderBoom)
        {
            retStr = "skill_icon_02";
        }
        else if (actSkillType == ActSkillType.ShadowPunch)
        {
            retStr = "skill_icon_05";
        }
        else if (actSkillType == ActSkillType.MadnessMode)
        {
            retStr = "skill_icon_all";
        }
        else if (actSkillType == ActSkillType.AutoPunch)
        {
            retStr = "skill_icon_auto";
        }

        return retStr;
    }

    /// <summary>
    /// Joins the id, an underscore and the skin's enum text, plus a suffix for the large version.
    /// Example: charId 1000 with skin value X gives 1000_X, or 1000_X_Big when bigSize is true.
    /// </summary>
    public static string GetCharThumbSpName(int charId, CharSkin charSkin, bool bigSize = false)
    {
        StringBuilder sb = new StringBuilder();
        string tempStr = bigSize == true ? "_Big" : string.Empty;

        sb.Append(charId);
        sb.Append("_");
        sb.Append(charSkin);
        sb.Append(tempStr);

        return sb.ToString();
    }

    /// <summary>
    /// Reports whether one stat of an owned character can be raised right now: it must be below the
    /// max level in its level table, and the player must afford the cost at the current level. Each
    /// type reads its own table id from the character's db row and its own current level from the
    /// character. An unlisted type keeps cost 0 and not-max, so its result then depends only on
    /// coin being at least 0.
    /// </summary>
    public static bool IsPossibleEnhanceChar(int charId, CharEnhanceType charEnhanceType)
    {
        // Precondition: charId must be an owned character with a db row, because both results are
        // used without checks.
        Character charCtrl = ClCtrl.Instance.GetCharacter(charId);
        CharDbData dbData = DbSingleton<CharDbMgr>.Instance.GetDbData(charId);
        bool isLvMax = false;
        int cost = 0;

        if(charEnhanceType == CharEnhanceType.Power)
        {
            isLvMax = DbSingleton<LevelDbMgr>.Instance.IsMaxLv(dbData.powerLvId, charCtrl.powerLv);
            cost = DbSingleton<LevelDbMgr>.Instance.GetCost(dbData.powerLvId, charCtrl.powerLv);
        }
        else if (charEnhanceType == CharEnhanceType.Hp)
        {
            isLvMax = DbSingleton<LevelDbMgr>.Instance.IsMaxLv(dbData.hpLvId, charCtrl.hpLv);
            cost = DbSingleton<LevelDbMgr>.Instance.GetCost(dbData.hpLvId, charCtrl.hpLv);
        }
        else if (charEnhanceType == CharEnhanceType.CriDmg)
        {
            isLvMax = DbSingleton<LevelDbMgr>.Instance.IsMaxLv(dbData.criDmgLvId, charCtrl.criDmgLv);
            cost = DbSingleton<LevelDbMgr>.Instance.GetCost(dbData.criDmgLvId, charCtrl.criDmgLv);
        }
        else if (charEnhanceType == CharEnhanceType.CriProb)
        {
            isLvMax = DbSingleton<LevelDbMgr>.Instance.IsMaxLv(dbData.criProbLvId, charCtrl.criProbLv);
            cost = DbSingleton<LevelDbMgr>.Instance.GetCost(dbData.criProbLvId, charCtrl.criProbLv);
        }
        else if (charEnhanceType == CharEnhanceType.ActSkill)
        {
            // ActSkill gets its level-table id from the skill's own db row, not from the character
            // row.
            ActSkillDbData actSkillDbData = DbSingleton<ActSkillDbMgr>.Instance.GetDbData(dbData.actSkillId);

            isLvMax = DbSingleton<LevelDbMgr>.Instance.IsMaxLv(actSkillDbData.lvId, charCtrl.actSkillLv);
            cost = DbSingleton<LevelDbMgr>.Instance.GetCost(actSkillDbData.lvId, charCtrl.actSkillLv);
        }
        else if (charEnhanceType == CharEnhanceType.AutoSpeed)
        {
            isLvMax = DbSingleton<LevelDbMgr>.Instance.IsMaxLv(dbData.autoSpeedLvId, charCtrl.autoSpeedLv);
            int cashCost = DbSingleton<LevelDbMgr>.Instance.GetCost(dbData.autoSpeedLvId, charCtrl.autoSpeedLv);

            // AutoSpeed is paid in cash, so it returns here instead of reaching the coin check
            // below.
            return ClCtrl.Instance.GetCash() >= cashCost && isLvMax == false;
        }

        if (ClCtrl.Instance.GetCoin() >= cost && isLvMax == false)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Looks up the description caption for an equipment slot; unlisted parts give an empty string.
    /// </summary>
    public static string GetItemDesc(ItemParts parts)
    {
        string retStr = string.Empty;

        if (parts == ItemParts.Gloves)
        {
            retStr = CapDbMgr.GetCap("item_desc_gloves");
        }
        else if (parts == ItemParts.Helmet)
        {
            retStr = CapDbMgr.GetCap("item_desc_helmet");
        }
        else if (parts == ItemParts.Armor)
        {
            retStr = CapDbMgr.GetCap("item_desc_armor");
        }
        else if (parts == ItemParts.Boots)
        {
            retStr = CapDbMgr.GetCap("item_desc_boots");
        }
        else if (parts == ItemParts.Glasses)
        {
            retStr = CapDbMgr.GetCap("item_desc_glasses");
        }
        else if (parts == ItemParts.Heart)
        {
            retStr = CapDbMgr.GetCap("item_desc_heart");
        }

        return retStr;
    }

    /// <summary>
    /// Pads a single-digit value to two digits for clock display: 7 gives 07 and 42 stays 42.
    /// Values of 100 and above keep all their digits.
    /// </summary>
    public static string GetTimeFormat(int value)
    {
        string retStr = string.Empty;

        if (value < 10)
        {
            retStr = "0" + value.ToString();
        }
        else
        {
            retStr = value.ToString();
        }

        return retStr;
    }

    /// <summary>
    /// Formats a count of seconds as minutes, seconds or both. Examples: 45 gives value_second with
    /// 45; 120 gives value_minute with 2; 125 gives value_minute_second with 2 and 5; 6005 gives
    /// value_minute_second with 100 and 5; 6065 (101 minutes 5 seconds) uses value_minute with 101,
    /// so the 5 seconds are not shown.
    /// </summary>
    public static string GetMinuteSecondFormat(long value)
    {
        string retStr = string.Empty;
        long minute = value / 60;
        long second = value % 60;

        if (minute > 100 || (minute > 0 && second == 0))
        {
            retStr = CapDbMgr.GetCap("value_minute", minute);
        }
        else if (minute == 0)
        {
            retStr = CapDbMgr.GetCap("value_second", second);
        }
        else
        {
            retStr = CapDbMgr.GetCap("value_minute_second", minute, second);
        }

        return retStr;
    }

    /// <summary>
    /// Sums the total stat point of every owned character, each wrapped in a new PvPCharacter built
    /// from the character alone; an empty list gives 0.
    /// </summary>
    public static long GetCharPvPPoint()
    {
        long retPoint = 0;
        List<Character> charList = ClCtrl.Instance.GetCharList();

        for (int i = 0; i < charList.Count; i++)
        {
            PvPCharacter pvpChar = new PvPCharacter(charList[i]);

            retPoint += pvpChar._finalStat.GetTotalPoint();
        }

        return retPoint;
    }

    /// <summary>
    /// Same sum over a given list, with each PvPCharacter also built from playerInfo, so the stats
    /// can differ from the single-argument overload.
    /// </summary>
    public static long GetCharPvPPoint(List<Character> charList, PlayerInfo playerInfo)
    {
        long retPoint = 0;

        for (int i = 0; i < charList.Count; i++)
        {
            PvPCharacter pvpChar = new PvPCharacter(charList[i], playerInfo);

            retPoint += pvpChar._finalStat.GetTotalPoint();
        }

        return retPoint;
    }

    /// <summary>
    /// Returns the PlayerInfo counter that matches the ranking type; unlisted types give 0.
    /// </summary>
    public static long GetValueByRankingType(PvPRankingType type, PlayerInfo info)
    {
        long value = 0;

        if(type == PvPRankingType.PvPPoint)
        {
            value = info._pvpPoint;
        }
        else if (type == PvPRankingType.Title)
        {
            value = info._titleCnt;
        }
        else if (type == PvPRankingType.Win)
        {
            value = info._winCnt;
        }
        else if (type == PvPRankingType.Lose)
        {
            value = info._loseCnt;
        }
        else if (type == PvPRankingType.EnemyChange)
        {
            value = info._totalChangeCnt;
        }

        return value;
    }

    /// <summary>
    /// Same lookup for a PvPInfo, except Title: it counts the entries in ClCtrl's challenge history
    /// instead of reading a field from info.
    /// </summary>
    public static long GetValueByRankingType(PvPRankingType type, PvPInfo info)
    {
        long value = 0;

        if (type == PvPRankingType.PvPPoint)
        {
            value = info._pvpPoint;
        }
        else if (type == PvPRankingType.Title)
        {
            value = ClCtrl.Instance.GetChallengeHistory()._list.Count;
        }
        else if (type == PvPRankingType.Win)
        {
            value = info._winCnt;
        }
        else if (type == PvPRankingType.Lose)
        {
            value = info._loseCnt;
        }
        else if (type == PvPRankingType.EnemyChange)
        {
            value = info._totalChangeCnt;
        }

        return value;
    }

    /// <summary>
    /// Maps a ranking type to a field-name string, one for each type the two GetValueByRankingType
    /// overloads handle; unlisted types give an empty string.
    /// </summary>
    public static string GetFieldNameByRankingType(PvPRankingType type)
    {
        string field = string.Empty;

        if (type == PvPRankingType.PvPPoint)
        {
            field = "PvPPoint";
        }
        else if (type == PvPRankingType.Title)
        {
            field = "TitleCnt";
        }
        else if (type == PvPRankingType.Win)
        {
            field = "WinCnt";
        }
        else if (type == PvPRankingType.Lose)
        {
            field = "LoseCnt";
        }
        else if (type == PvPRankingType.EnemyChange)
        {
            field = "TotalChangeCnt";
        }

        return field;
    }

    /// <summary>
    /// Returns a three-letter language prefix. Any language other than Korean, Japanese and
    /// Traditional Chinese falls back to Eng, including Simplified Chinese.
    /// </summary>
    public static string GetLangPrefix(SystemLanguage langType)
    {
        string retPrefix = string.Empty;

        if(langType == SystemLanguage.Korean)
        {
            retPrefix = "Kor";
        }
        else if (langType == SystemLanguage.Japanese)
        {
            retPrefix = "Jpn";
        }
        else if (langType == SystemLanguage.ChineseTraditional)
        {
            retPrefix = "Tai";
        }
        else
        {
            retPrefix = "Eng";
        }

        return retPrefix;
    }

    /// <summary>
    /// Returns a two-letter sprite prefix, with the same three language cases and the same English
    /// fallback as GetLangPrefix.
    /// </summary>
    public static string GetLangSpPrefix(SystemLanguage langType)
    {
        string retStr = string.Empty;

        if (langType == SystemLanguage.Korean)
        {
            retStr = "kr";
        }
        else if (langType == SystemLanguage.Japanese)
        {
            retStr = "jp";
        }
        else if (langType == SystemLanguage.ChineseTraditional)
        {
            retStr = "tw";
        }
        else
        {
            retStr = "en";
        }

        return retStr;
    }
}
