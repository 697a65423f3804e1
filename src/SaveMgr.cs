using System;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Local save: every value is a PlayerPrefs string encrypted by SafeSaveUtil, objects as JSON.
/// Each Load returns the default a new user starts with when nothing is saved.
/// </summary>
public static class SaveMgr
{
    static void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, SafeSaveUtil.SetString(value));
    }

    static string Load(string key)
    {
        return PlayerPrefs.HasKey(key) ? SafeSaveUtil.GetString(PlayerPrefs.GetString(key)) : null;
    }

    static void SaveObject(string key, object value)
    {
        Save(key, JsonWriter.Serialize(value));
    }

    static T LoadObject<T>(string key) where T : class
    {
        string json = Load(key);
        return json == null ? null : JsonReader.Deserialize<T>(json);
    }

    /// <summary>
    /// A new object, set up by its Init, when nothing is saved.
    /// </summary>
    static T LoadObject<T>(string key, Action<T> init) where T : class, new()
    {
        T data = LoadObject<T>(key);
        if (data == null)
        {
            data = new T();
            init(data);
        }
        return data;
    }

    static long LoadLong(string key, long defaultValue)
    {
        string value = Load(key);
        return value == null ? defaultValue : long.Parse(value);
    }

    static DateTime LoadTime(string key)
    {
        string value = Load(key);
        return value == null ? DateTime.Now : DateTime.Parse(value, null, System.Globalization.DateTimeStyles.RoundtripKind);
    }

    static void SaveTime(string key, DateTime time)
    {
        Save(key, time.ToString("o"));
    }

    public static void DeleteAllKey()
    {
        PlayerPrefs.DeleteAll();
    }

    // Account
    public static string LoadUserId() { return Load("UserId") ?? string.Empty; }
    public static void SaveUserId(string userId) { Save("UserId", userId); }
    /// <summary>A user signed up before passwords were saved has the id as password.</summary>
    public static string LoadUserPassword() { return Load("UserPassword") ?? LoadUserId(); }
    public static void SaveUserPassword(string password) { Save("UserPassword", password); }
    public static string LoadFaceBookId() { return Load("FaceBookId") ?? string.Empty; }
    public static void SaveFaceBookId(string faceBookId) { Save("FaceBookId", faceBookId); }
    public static bool IsFaceBookLike() { return Load("FaceBookLike") != null; }
    public static void SaveFaceBookLike() { Save("FaceBookLike", bool.TrueString); }

    // Player
    public static int LoadSandbagId() { return (int)LoadLong("SandbagId", SettingMgr.Instance._settingData._dataInfo._initSandbagId); }
    public static void SaveSandbagId(int sandbagId) { Save("SandbagId", sandbagId.ToString()); }
    public static long LoadCash() { return LoadLong("Cash", 0); }
    public static void SaveCash(long cash) { Save("Cash", cash.ToString()); }
    public static long LoadCoin() { return LoadLong("Coin", 0); }
    public static void SaveCoin(long coin) { Save("Coin", coin.ToString()); }
    public static int LoadAutoGetLv() { return (int)LoadLong("AutoGetLv", 0); }
    public static void SaveAutoGetLv(int lv) { Save("AutoGetLv", lv.ToString()); }
    public static int LoadMadnessSkillLv() { return (int)LoadLong("MadnessSkillLv", 0); }
    public static void SaveMadnessSkillLv(int lv) { Save("MadnessSkillLv", lv.ToString()); }
    public static int LoadAutoPunchLv() { return (int)LoadLong("AutoPunchLv", 0); }
    public static void SaveAutoPunchLv(int lv) { Save("AutoPunchLv", lv.ToString()); }
    public static DateTime LoadLogOutTime() { return LoadTime("LogOutTime"); }
    public static void SaveLogOutTime(DateTime time) { SaveTime("LogOutTime", time); }

    public static SettingSaveData LoadSettingSaveData() { return LoadObject<SettingSaveData>("SettingSaveData", data => data.Init()); }
    public static void SaveSettingSaveData(SettingSaveData data) { SaveObject("SettingSaveData", data); }

    public static ActSkillRemainTimeData LoadActSkillRemainTimeData() { return LoadObject<ActSkillRemainTimeData>("ActSkillRemainTimeData", data => data.Init()); }
    public static void SaveActSkillRemainTimeData(ActSkillRemainTimeData data) { SaveObject("ActSkillRemainTimeData", data); }

    // Characters: a new user owns the first character, or the test characters in test mode.
    public static CharStatus LoadCharStatus()
    {
        CharStatus charStatus = LoadObject<CharStatus>("CharStatus");
        if (charStatus != null)
        {
            return charStatus;
        }
        charStatus = new CharStatus();
        SettingTestData testData = SettingMgr.Instance._testData;
        if (testData.isTestMode)
        {
            foreach (CharForTest testChar in testData.testChar)
            {
                if (testChar.isExist)
                {
                    charStatus._charList.Add(new Character
                    {
                        id = testChar.id,
                        equipSkin = (int)testChar.equipSkin,
                        hasSkin1 = testChar.hasSkin1,
                        hasSkin2 = testChar.hasSkin2,
                        powerLv = testChar.powerLv,
                        hpLv = testChar.hpLv,
                        criDmgLv = testChar.criDmgLv,
                        criProbLv = testChar.criProbLv,
                        autoSpeedLv = testChar.autoSpeedLv,
                        actSkillLv = testChar.actSkillLv
                    });
                }
            }
        }
        if (charStatus._charList.Count == 0)
        {
            Character character = new Character();
            character.Init(SettingMgr.Instance._settingData._dataInfo._initCharId);
            charStatus._charList.Add(character);
        }
        return charStatus;
    }

    public static void SaveCharStatus(CharStatus charStatus) { SaveObject("CharStatus", charStatus); }

    // Items: a new user holds the first heart, which every party reads.
    public static InvenItem LoadInvenItem()
    {
        InvenItem invenItem = LoadObject<InvenItem>("InvenItem");
        if (invenItem == null)
        {
            invenItem = new InvenItem();
            invenItem._itemList.Add(new Item { id = DbSingleton<ItemDbMgr>.Instance.GetDbDataByGrade(ItemParts.Heart, 1).id, count = 1 });
        }
        return invenItem;
    }

    public static void SaveInvenItem(InvenItem invenItem) { SaveObject("InvenItem", invenItem); }

    public static InvenSize LoadInvenSize()
    {
        return LoadObject<InvenSize>("InvenSize") ?? new InvenSize { _size = new int[Enum.GetValues(typeof(ItemParts)).Length] };
    }

    public static void SaveInvenSize(InvenSize invenSize) { SaveObject("InvenSize", invenSize); }

    // Challenge
    public static ChallengeBaseInfo LoadChallengeBaseInfo() { return LoadObject<ChallengeBaseInfo>("ChallengeBaseInfo", info => info.Init()); }
    public static void SaveChallengeBaseInfo(ChallengeBaseInfo info) { SaveObject("ChallengeBaseInfo", info); }
    public static ChallengeHistory LoadChallengeHistory() { return LoadObject<ChallengeHistory>("ChallengeHistory") ?? new ChallengeHistory(); }
    public static void SaveChallengeHistory(ChallengeHistory history) { SaveObject("ChallengeHistory", history); }
    public static int LoadChallengeTicketCnt() { return (int)LoadLong("ChallengeTicketCnt", SettingMgr.Instance._settingData._challengeInfo._ticketMaxCnt); }
    public static void SaveChallengeTicketCnt(int cnt) { Save("ChallengeTicketCnt", cnt.ToString()); }
    public static DateTime LoadChallengeTicketRefreshTime() { return LoadTime("ChallengeTicketRefreshTime"); }
    public static void SaveChallengeTicketRefreshTime(DateTime time) { SaveTime("ChallengeTicketRefreshTime", time); }

    // Missions
    public static MissionInfo LoadMissionInfo() { return LoadObject<MissionInfo>("MissionInfo", info => info.Init()); }
    public static void SaveMissionInfo(MissionInfo info) { SaveObject("MissionInfo", info); }

    // PvP
    public static PvPInfo LoadPvPInfo() { return LoadObject<PvPInfo>("PvPInfo", info => info.Init()); }
    public static void SavePvPInfo(PvPInfo info) { SaveObject("PvPInfo", info); }

    public static PvPTicketInfo LoadPvPTicketInfo() { return LoadObject<PvPTicketInfo>("PvPTicketInfo", info => info.Init()); }
    public static void SavePvPTicketInfo(PvPTicketInfo info) { SaveObject("PvPTicketInfo", info); }

    /// <summary>
    /// Null while no enemy is kept.
    /// </summary>
    public static PlayerInfo LoadNowPvPEnemy() { return LoadObject<PlayerInfo>("NowPvPEnemy"); }
    public static void SaveNowPvPEnemy(PlayerInfo enemy) { SaveObject("NowPvPEnemy", enemy); }
    public static void ResetNowPvPEnemy() { PlayerPrefs.DeleteKey("NowPvPEnemy"); }

    // Rewards
    public static ShopBuyInfo LoadShopBuyInfo() { return LoadObject<ShopBuyInfo>("ShopBuyInfo") ?? new ShopBuyInfo(); }
    public static void SaveShopBuyInfo(ShopBuyInfo info) { SaveObject("ShopBuyInfo", info); }
    public static DateTime LoadTimeReward() { return LoadTime("TimeReward"); }
    public static void SaveTimeReward(DateTime time) { SaveTime("TimeReward", time); }
    public static DateTime LoadTimeRewardViewTime() { return LoadTime("TimeRewardViewTime"); }
    public static void SaveTimeRewardViewTime(DateTime time) { SaveTime("TimeRewardViewTime", time); }

    // Tutorial
    public static TutorialData LoadTutorialData() { return LoadObject<TutorialData>("TutorialData", data => data.Init()); }
    public static void SaveTutorialData(TutorialData data) { SaveObject("TutorialData", data); }
}
