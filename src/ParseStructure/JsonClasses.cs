/*
 * Maps Parse backend records to typed C# classes. Each ParseClassName attribute names the server
 * class, and each property reads and writes one field through GetProperty and SetProperty with
 * that field's key. UserId holds a block flag and an OS string, and UserInfo holds ids, levels,
 * currencies and several data sets stored as strings. PvPPlayerInfo holds a PvP record and
 * equipped item ids, and NetworkInfo holds a revision number and a force flag. A second UserInfo
 * in the ParseStructure namespace maps the same server class name with four fields.
 */
using UnityEngine;
using Parse;


[ParseClassName("UserId")]
public class UserId : ParseObject
{
    /// <summary>
    /// The empty public constructor lets the Parse SDK create instances of this subclass when it
    /// builds objects from query results.
    /// </summary>
    public UserId(){ } 

    [ParseFieldName("IsBlockUser")]
    public bool IsBlockUser
    { 
        // In each property the key string, the property name and the ParseFieldName value are the
        // same text, so a rename should keep all three in step.
        get { return GetProperty<bool>("IsBlockUser"); } 
        set { SetProperty<bool>( value, "IsBlockUser"); } 
    }

    [ParseFieldName("Os")]
    public string Os
    { 
        get { return GetProperty<string>("Os"); } 
        set { SetProperty<string>( value, "Os"); } 
    }
}
[ParseClassName("UserInfo")]
public class UserInfo : ParseObject
{
    public UserInfo(){ } 

    [ParseFieldName("UserId")]
    public string UserId
    { 
        // Holds the user id as a plain string rather than a reference to a UserId object.
        get { return GetProperty<string>("UserId"); } 
        set { SetProperty<string>( value, "UserId"); } 
    }

    [ParseFieldName("FaceBookId")]
    public string FaceBookId
    { 
        get { return GetProperty<string>("FaceBookId"); } 
        set { SetProperty<string>( value, "FaceBookId"); } 
    }

    [ParseFieldName("TeamName")]
    public string TeamName
    { 
        get { return GetProperty<string>("TeamName"); } 
        set { SetProperty<string>( value, "TeamName"); } 
    }
    [ParseFieldName("SandbagId")]
    public int SandbagId
    { 
        get { return GetProperty<int>("SandbagId"); } 
        set { SetProperty<int>( value, "SandbagId"); } 
    }

    [ParseFieldName("AutoGetLv")]
    public int AutoGetLv
    { 
        get { return GetProperty<int>("AutoGetLv"); } 
        set { SetProperty<int>( value, "AutoGetLv"); } 
    } 
    
    [ParseFieldName("MadnessSkillLv")]
    public int MadnessSkillLv
    { 
        get { return GetProperty<int>("MadnessSkillLv"); } 
        set { SetProperty<int>( value, "MadnessSkillLv"); } 
    }
    [ParseFieldName("AutoPunchLv")]
    public int AutoPunchLv
    { 
        get { return GetProperty<int>("AutoPunchLv"); } 
        set { SetProperty<int>( value, "AutoPunchLv"); } 
    }
    
    /// <summary>
    /// Both currencies are read and written as long in this class.
    /// </summary>
    [ParseFieldName("Cash")]
    public long Cash
    { 
        get { return GetProperty<long>("Cash"); } 
        set { SetProperty<long>( value, "Cash"); } 
    } 
    
    [ParseFieldName("Coin")]
    public long Coin
    { 
        get { return GetProperty<long>("Coin"); } 
        set { SetProperty<long>( value, "Coin"); } 
    }

    /// <summary>
    /// This field and the ones after it hold whole data sets as single strings, and this class
    /// stores them as text without parsing them.
    /// </summary>
    [ParseFieldName("CharStatus")]
    public string CharStatus
    { 
        get { return GetProperty<string>("CharStatus"); } 
        set { SetProperty<string>( value, "CharStatus"); } 
    }

    [ParseFieldName("ChallengeBaseInfo")]
    public string ChallengeBaseInfo
    { 
        get { return GetProperty<string>("ChallengeBaseInfo"); } 
        set { SetProperty<string>( value, "ChallengeBaseInfo"); } 
    } 
    
    [ParseFieldName("InvenItem")]
    public string InvenItem
    { 
        get { return GetProperty<string>("InvenItem"); } 
        set { SetProperty<string>( value, "InvenItem"); } 
    }

    [ParseFieldName("InvenSize")]
    public string InvenSize
    { 
        get { return GetProperty<string>("InvenSize"); } 
        set { SetProperty<string>( value, "InvenSize"); } 
    }
    [ParseFieldName("PvPInfo")]
    public string PvPInfo
    { 
        get { return GetProperty<string>("PvPInfo"); } 
        set { SetProperty<string>( value, "PvPInfo"); } 
    }

    [ParseFieldName("MissionInfo")]
    public string MissionInfo
    { 
        get { return GetProperty<string>("MissionInfo"); } 
        set { SetProperty<string>( value, "MissionInfo"); } 
    }
    [ParseFieldName("ShopBuyInfo")]
    public string ShopBuyInfo
    {
        get { return GetProperty<string>("ShopBuyInfo"); }
        set { SetProperty<string>(value, "ShopBuyInfo"); }   
    }
    [ParseFieldName("TutorialData")]
    public string TutorialData
    {
        get { return GetProperty<string>("TutorialData"); }
        set { SetProperty<string>(value, "TutorialData"); }   
    }

}
[ParseClassName("PvPPlayerInfo")]
public class PvPPlayerInfo : ParseObject
{
    public PvPPlayerInfo() { }

    [ParseFieldName("UserId")]
    public string UserId
    {
        get { return GetProperty<string>("UserId"); }
        set { SetProperty<string>(value, "UserId"); }
    }
    /// <summary>
    /// Points are a long, while the win and loss counts below are int.
    /// </summary>
    [ParseFieldName("PvPPoint")]
    public long PvPPoint
    {
        get { return GetProperty<long>("PvPPoint"); }
        set { SetProperty<long>(value, "PvPPoint"); }
    }

    [ParseFieldName("WinCnt")]
    public int WinCnt
    {
        get { return GetProperty<int>("WinCnt"); }
        set { SetProperty<int>(value, "WinCnt"); }
    }
    [ParseFieldName("LoseCnt")]
    public int LoseCnt
    {
        get { return GetProperty<int>("LoseCnt"); }
        set { SetProperty<int>(value, "LoseCnt"); }
    }

    /// <summary>
    /// Each equipment slot is stored as an integer item id, one field per slot.
    /// </summary>
    [ParseFieldName("GlovesId")]
    public int GlovesId
    {
        get { return GetProperty<int>("GlovesId"); }
        set { SetProperty<int>(value, "GlovesId"); }
    }

    [ParseFieldName("HelmetId")]
    public int HelmetId
    {
        get { return GetProperty<int>("HelmetId"); }
        set { SetProperty<int>(value, "HelmetId"); }
    }
    [ParseFieldName("ArmorId")]
    public int ArmorId
    {
        get { return GetProperty<int>("ArmorId"); }
        set { SetProperty<int>(value, "ArmorId"); }
    }

    [ParseFieldName("BootsId")]
    public int BootsId
    {
        get { return GetProperty<int>("BootsId"); }
        set { SetProperty<int>(value, "BootsId"); }
    }
    [ParseFieldName("GlassesId")]
    public int GlassesId
    {
        get { return GetProperty<int>("GlassesId"); }
        set { SetProperty<int>(value, "GlassesId"); }
    }

    [ParseFieldName("HeartItemId")]
    public int HeartItemId
    {
        get { return GetProperty<int>("HeartItemId"); }
        set { SetProperty<int>(value, "HeartItemId"); }
    }
    [ParseFieldName("TitleCnt")]
    public int TitleCnt
    {
        get { return GetProperty<int>("TitleCnt"); }
        set { SetProperty<int>(value, "TitleCnt"); }
    }

    [ParseFieldName("TotalChangeCnt")]
    public int TotalChangeCnt
    {
        get { return GetProperty<int>("TotalChangeCnt"); }
        set { SetProperty<int>(value, "TotalChangeCnt"); }
    }
    [ParseFieldName("TeamName")]
    public string TeamName
    {
        get { return GetProperty<string>("TeamName"); }
        set { SetProperty<string>(value, "TeamName"); }
    }

    /// <summary>
    /// UserInfo has a field with the same name, but the two live in separate server classes and are
    /// not linked here.
    /// </summary>
    [ParseFieldName("CharStatus")]
    public string CharStatus
    {
        get { return GetProperty<string>("CharStatus"); }
        set { SetProperty<string>(value, "CharStatus"); }
    }
}

[ParseClassName("NetworkInfo")]
public class NetworkInfo : ParseObject
{
    public NetworkInfo()
    {
    }
    /// <summary>
    /// Both fields are plain reads and writes with no checks or defaults of their own.
    /// </summary>
    [ParseFieldName("Rev")]
    public int Rev
    {
        get { return GetProperty<int>("Rev"); }
        set { SetProperty<int>(value, "Rev"); }
    }
    [ParseFieldName("IsForce")]
    public bool IsForce
    {
        get { return GetProperty<bool>("IsForce"); }
        set { SetProperty<bool>(value, "IsForce"); }
    }   
}

namespace ParseStructure
{
    /// <summary>
    /// Registers the same server class name as the global UserInfo but declares no ParseFieldName
    /// attributes, so its keys come only from the strings passed to GetProperty and SetProperty.
    /// </summary>
    [ParseClassName("UserInfo")]
    public class UserInfo : ParseObject
    {
        public string TeamName
        {
            get { return GetProperty<string>("TeamName"); }
            set { SetProperty<string>(value, "TeamName"); }
        }

        public int Coin
        {
            // Coin and Cash are typed int here, unlike the long properties of the global UserInfo,
            // so only values within int's range fit.
            get { return GetProperty<int>("Coin"); }
            set { SetProperty<int>(value, "Coin"); }
        }

        public int Cash
        {
            get { return GetProperty<int>("Cash"); }
            set { SetProperty<int>(value, "Cash"); }
        }
        public int SandbagId
        {
            get { return GetProperty<int>("SandbagId"); }
            set { SetProperty<int>(value, "SandbagId"); }
        }
    }
}
