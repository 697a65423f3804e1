/*
 * Maps enum identifiers for UI screens, effects, Spine assets, popups and data tables to
 * slash-separated asset path strings, and builds a name-based path for setting prefabs. Each
 * public lookup switches on its enum, builds the result through the private GetPath concatenation
 * of a folder prefix and an asset name, and returns it. Unrecognised enum values log an error
 * through Debug.LogError and yield an empty string instead of throwing, so callers receive "" and
 * must handle it. No state is kept; every method is static and each call computes its result
 * afresh.
 */
using UnityEngine;

public static class ResourcesPath
{
    /// <summary>
    /// 設定プレハブのパスを取得
    /// </summary>
    public static string GetSettingPrefabPath(string name)
    {
        // The name is appended unchanged to the fixed folder, so "Graphics" becomes
        // "Prefab/Setting/Graphics"; a null or empty name yields just "Prefab/Setting/".
        string path = GetPath("Prefab/Setting/", name);
        return path;
    }

    // UI
    public static string GetPrefabPath(UiId uiId)
    {
        // Starts empty so the default branch can return it unchanged; a caller that gets "" knows
        // the id had no mapping, after the error has been logged.
        string path = string.Empty;
        // Folders group screens by feature, and the result is that folder plus the enum member's
        // own name, e.g. UiId.ShopItemUi gives "Prefab/Ui/Shop/ShopItemUi". A UiId member added
        // without a matching case here falls to the default branch.
        switch (uiId)
        {
            case UiId.LogoUi:
                path = GetPath("Prefab/Ui/Login/", "LogoUi");
                break;
            case UiId.LoginUi:
                path = GetPath("Prefab/Ui/Login/", "LoginUi");
                break;
            case UiId.BattleMainUi:
                path = GetPath("Prefab/Ui/Battle/", "BattleMainUi");
                break;
            case UiId.ChallengeBattleUi:
                path = GetPath("Prefab/Ui/Challenge/", "ChallengeBattleUi");
                break;
            case UiId.ChallengeMainUi:
                path = GetPath("Prefab/Ui/Challenge/", "ChallengeMainUi");
                break;
            case UiId.ChallengeSelectUi:
                path = GetPath("Prefab/Ui/Challenge/", "ChallengeSelectUi");
                break;
            case UiId.ChallengeResultUi:
                path = GetPath("Prefab/Ui/Challenge/", "ChallengeResultUi");
                break;
            case UiId.PvPSelectUi:
                path = GetPath("Prefab/Ui/PvP/", "PvPSelectUi");
                break;
            case UiId.TopUi:
                path = GetPath("Prefab/Ui/Top/", "TopUi");
                break;
            case UiId.ActSkillUi:
                path = GetPath("Prefab/Ui/ActSkill/", "ActSkillUi");
                break;
            case UiId.ActSkillItemUi:
                path = GetPath("Prefab/Ui/ActSkill/", "ActSkillItemUi");
                break;
            case UiId.ActSkillOnceUi:
                path = GetPath("Prefab/Ui/ActSkill/", "ActSkillOnceUi");
                break;
            case UiId.ActSkillSaveTimeUi:
                path = GetPath("Prefab/Ui/ActSkill/", "ActSkillSaveTimeUi");
                break;
            case UiId.EnhanceCharUi:
                path = GetPath("Prefab/Ui/Enhance/", "EnhanceCharUi");
                break;
            case UiId.EnhancePlaceUi:
                path = GetPath("Prefab/Ui/Enhance/", "EnhancePlaceUi");
                break;
            case UiId.EnhancePvPUi:
                path = GetPath("Prefab/Ui/Enhance/", "EnhancePvPUi");
                break;
            case UiId.EnhancePvPListItemUi:
                path = GetPath("Prefab/Ui/Enhance/", "EnhancePvPListItemUi");
                break;
            case UiId.EnhancePvPItemUi:
                path = GetPath("Prefab/Ui/Enhance/", "EnhancePvPItemUi");
                break;
            case UiId.EnhanceCharItemUi:
                path = GetPath("Prefab/Ui/Enhance/", "EnhanceCharItemUi");
                break;
            case UiId.EnhancePlaceItemUi:
                path = GetPath("Prefab/Ui/Enhance/", "EnhancePlaceItemUi");
                break;
            case UiId.ShopUi:
                path = GetPath("Prefab/Ui/Shop/", "ShopUi");
                break;
            case UiId.ShopListUi:
                path = GetPath("Prefab/Ui/Shop/", "ShopListUi");
                break;
            case UiId.ShopItemUi:
                path = GetPath("Prefab/Ui/Shop/", "ShopItemUi");
                break;
            // Coupon, mail and every album screen share the Setting folder with SettingUi instead
            // of having folders of their own; moving those prefabs means changing all these
            // prefixes together.
            case UiId.SettingUi:
                path = GetPath("Prefab/Ui/Setting/", "SettingUi");
                break;
            case UiId.CouponUi:
                path = GetPath("Prefab/Ui/Setting/", "CouponUi");
                break;
            case UiId.MailUi:
                path = GetPath("Prefab/Ui/Setting/", "MailUi");
                break;
            case UiId.MailItemUi:
                path = GetPath("Prefab/Ui/Setting/", "MailItemUi");
                break;
            case UiId.AlbumUi:
                path = GetPath("Prefab/Ui/Setting/", "AlbumUi");
                break;
            case UiId.AlbumCharUi:
                path = GetPath("Prefab/Ui/Setting/", "AlbumCharUi");
                break;
            case UiId.AlbumItemUi:
                path = GetPath("Prefab/Ui/Setting/", "AlbumItemUi");
                break;
            case UiId.AlbumItemListUi:
                path = GetPath("Prefab/Ui/Setting/", "AlbumItemListUi");
                break;
            case UiId.AlbumItemItemUi:
                path = GetPath("Prefab/Ui/Setting/", "AlbumItemItemUi");
                break;
            case UiId.AlbumSandbagUi:
                path = GetPath("Prefab/Ui/Setting/", "AlbumSandbagUi");
                break;
            case UiId.AlbumSandbagListUi:
                path = GetPath("Prefab/Ui/Setting/", "AlbumSandbagListUi");
                break;
            case UiId.AlbumSandbagItemUi:
                path = GetPath("Prefab/Ui/Setting/", "AlbumSandbagItemUi");
                break;
            default:
                // No exception is thrown: execution continues and the empty path is returned, so a
                // missing case shows up only as this log line and whatever the caller does with
                // "".
                Debug.LogError("Invalid uiId : " + uiId);
                break;
        }
        // Single exit point: whichever case ran, its path or the empty default is returned here.
        return path;
    }

    // エフェクト
    public static string GetPrefabPath(SfxId uiId)
    {
        // Same empty-on-unknown rule as the UI lookup; the parameter is named uiId but holds an
        // SfxId.
        string path = string.Empty;
        // Effects are split into Damage, Reward, Battle and Lobby folders, and the folder is
        // chosen per case, not from the name, e.g. SfxId.Sandbag_Dmg maps to
        // "Prefab/Effect/Damage/Sandbag_Dmg" while SfxId.SandbagDestroy maps to
        // "Prefab/Effect/Battle/SandbagDestroy".
        switch (uiId)
        {
            case SfxId.Miss_Dmg:
                path = GetPath("Prefab/Effect/Damage/", "Miss_Dmg");
                break;
            case SfxId.Normal_Dmg:
                path = GetPath("Prefab/Effect/Damage/", "Normal_Dmg");
                break;
            case SfxId.Cri_Dmg:
                path = GetPath("Prefab/Effect/Damage/", "Cri_Dmg");
                break;
            case SfxId.DropBox:
                path = GetPath("Prefab/Effect/Reward/", "DropBox");
                break;
            case SfxId.DropBoxGet:
                path = GetPath("Prefab/Effect/Reward/", "DropBoxGet");
                break;
            case SfxId.Drop_Effect_Cash:
                path = GetPath("Prefab/Effect/Reward/", "Drop_Effect_Cash");
                break;
            case SfxId.Drop_Effect_Coin:
                path = GetPath("Prefab/Effect/Reward/", "Drop_Effect_Coin");
                break;
            case SfxId.FirePunch:
                path = GetPath("Prefab/Effect/Battle/", "FirePunch");
                break;
            case SfxId.MadnessMode:
                path = GetPath("Prefab/Effect/Battle/", "MadnessMode");
                break;
            case SfxId.SandbagDestroy:
                path = GetPath("Prefab/Effect/Battle/", "SandbagDestroy");
                break;
            case SfxId.Sandbag_Dmg:
                path = GetPath("Prefab/Effect/Damage/", "Sandbag_Dmg");
                break;
            case SfxId.PvPCharDmg:
                path = GetPath("Prefab/Effect/Damage/", "PvPCharDmg");
                break;
            case SfxId.CashUse:
                path = GetPath("Prefab/Effect/Battle/", "CashUse");
                break;
            case SfxId.BtnEffect:
                path = GetPath("Prefab/Effect/Lobby/", "BtnEffect");
                break;
            case SfxId.TimeRewardWhite:
                path = GetPath("Prefab/Effect/Reward/", "TimeRewardWhite");
                break;
            case SfxId.TutorialActive:
                path = GetPath("Prefab/Effect/Reward/", "TutorialActive");
                break;
            default:
                // The message says uiId though the value is an SfxId, so logs for bad effect ids
                // differ from those for UI ids only in the enum member printed.
                Debug.LogError("Invalid uiId : " + uiId);
                break;
        }
        return path;
    }

    // Spine
    public static string GetPrefabPath(SpineId spineId)
    {
        string path = string.Empty;
        // Spine assets sit directly under "Spine/", outside the "Prefab/" tree every other lookup
        // here uses, so SpineId.ItemBox gives "Spine/ItemBox".
        switch (spineId)
        {
            case SpineId.ItemBox:
                path = GetPath("Spine/", "ItemBox");
                break;
            case SpineId.TitlePunch:
                path = GetPath("Spine/", "TitlePunch");
                break;
            default:
                Debug.LogError("Invalid SpineId : " + spineId);
                break;
        }
        return path;
    }

    // ポップアップ
    public static string GetPrefabPath(PopUpId popUpId)
    {
        string path = string.Empty;
        // Every popup, including list-item prefabs such as PvPRankingPopUpItem, lives in the
        // single "Prefab/PopUp/" folder, so each result is that prefix plus the member name, e.g.
        // "Prefab/PopUp/ConfirmPopUp".
        switch (popUpId)
        {
            case PopUpId.ToastMsg:
                path = GetPath("Prefab/PopUp/", "ToastMsg");
                break;
            case PopUpId.CharBuyPopUp:
                path = GetPath("Prefab/PopUp/", "CharBuyPopUp");
                break;
            case PopUpId.CharSkinBuyPopUp:
                path = GetPath("Prefab/PopUp/", "CharSkinBuyPopUp");
                break;
            case PopUpId.CommonBuyPopUp:
                path = GetPath("Prefab/PopUp/", "CommonBuyPopUp");
                break;
            case PopUpId.ChallengeHistoryPopUp:
                path = GetPath("Prefab/PopUp/", "ChallengeHistoryPopUp");
                break;
            case PopUpId.ChallengeHistoryPopUpItem:
                path = GetPath("Prefab/PopUp/", "ChallengeHistoryPopUpItem");
                break;
            case PopUpId.ItemUpgradePopUp:
                path = GetPath("Prefab/PopUp/", "ItemUpgradePopUp");
                break;
            case PopUpId.PvPRewardPopUp:
                path = GetPath("Prefab/PopUp/", "PvPRewardPopUp");
                break;
            case PopUpId.PvPRewardPopUpItem:
                path = GetPath("Prefab/PopUp/", "PvPRewardPopUpItem");
                break;
            case PopUpId.PvPRankingPopUp:
                path = GetPath("Prefab/PopUp/", "PvPRankingPopUp");
                break;
            case PopUpId.PvPRankingPopUpItem:
                path = GetPath("Prefab/PopUp/", "PvPRankingPopUpItem");
                break;
            case PopUpId.MissionPopUp:
                path = GetPath("Prefab/PopUp/", "MissionPopUp");
                break;
            case PopUpId.MissionPopUpItem:
                path = GetPath("Prefab/PopUp/", "MissionPopUpItem");
                break;
            case PopUpId.ItemBoxBuyPopUp:
                path = GetPath("Prefab/PopUp/", "ItemBoxBuyPopUp");
                break;
            case PopUpId.ItemBoxBuyResultPopUp:
                path = GetPath("Prefab/PopUp/", "ItemBoxBuyResultPopUp");
                break;
            case PopUpId.TutorialPopUp:
                path = GetPath("Prefab/PopUp/", "TutorialPopUp");
                break;
            case PopUpId.PvPMsgPopUp:
                path = GetPath("Prefab/PopUp/", "PvPMsgPopUp");
                break;
            case PopUpId.TeamNamePopUp:
                path = GetPath("Prefab/PopUp/", "TeamNamePopUp");
                break;
            case PopUpId.TeamNameConfirmPopUp:
                path = GetPath("Prefab/PopUp/", "TeamNameConfirmPopUp");
                break;
            case PopUpId.AutoSkillBuyPopUp:
                path = GetPath("Prefab/PopUp/", "AutoSkillBuyPopUp");
                break;
            case PopUpId.RewardTakePopUp:
                path = GetPath("Prefab/PopUp/", "RewardTakePopUp");
                break;
            case PopUpId.ConnectingPopUp:
                path = GetPath("Prefab/PopUp/", "ConnectingPopUp");
                break;
            case PopUpId.FaceBookLinkPopUp:
                path = GetPath("Prefab/PopUp/", "FaceBookLinkPopUp");
                break;
            case PopUpId.ConfirmPopUp:
                path = GetPath("Prefab/PopUp/", "ConfirmPopUp");
                break;
            case PopUpId.LoginRewardPopUp:
                path = GetPath("Prefab/PopUp/", "LoginRewardPopUp");
                break;
            case PopUpId.DoubleBtnPopUp:
                path = GetPath("Prefab/PopUp/", "DoubleBtnPopUp");
                break;
            case PopUpId.NewVerPopUp:
                path = GetPath("Prefab/PopUp/", "NewVerPopUp");
                break;
            default:
                Debug.LogError("Invalid PopUpId : " + popUpId);
                break;
        }
        return path;
    }

    // Db
    public static string GetDbPath(DbId dbId)
    {
        string path = string.Empty;
        // The bare name comes from GetAssetName, which is public so callers can get the name
        // without the folder; here it is placed under "Db/".
        string name = GetAssetName(dbId);
        // For an unmapped id the name is "" after the error log, so this returns "Db/" instead of
        // an empty string, unlike the prefab lookups; e.g. DbId.ItemDb gives "Db/ItemDb".
        path = string.Format("Db/{0}", name);
        return path;
    }

    // Db
    public static string GetAssetName(DbId dbId)
    {
        string name = string.Empty;
        // Each case returns the enum member's own spelling, so a DbId member added without a case
        // here logs an error and yields an empty name, which GetDbPath then turns into "Db/".
        switch (dbId)
        {
            case DbId.CapDb:
                name = "CapDb";
                break;
            case DbId.CharDb:
                name = "CharDb";
                break;
            case DbId.LevelDb:
                name = "LevelDb";
                break;
            case DbId.SandbagDb:
                name = "SandbagDb";
                break;
            case DbId.ActSkillDb:
                name = "ActSkillDb";
                break;
            case DbId.StageDb:
                name = "StageDb";
                break;
            case DbId.EnemyDb:
                name = "EnemyDb";
                break;
            case DbId.ItemDb:
                name = "ItemDb";
                break;
            case DbId.MissionDb:
                name = "MissionDb";
                break;
            case DbId.SoundDb:
                name = "SoundDb";
                break;
            case DbId.ShopDb:
                name = "ShopDb";
                break;
            case DbId.TutorialDb:
                name = "TutorialDb";
                break;
            default:
                Debug.LogError("Invalid dbId : " + dbId);
                break;
        }
        return name;
    }

    /// <summary>
    /// アセットのパスを取得
    /// </summary>
    private static string GetPath(string path, string name)
    {
        // Plain concatenation with no separator inserted, so each prefix passed in must already
        // end with "/"; "Prefab/Ui/Top/" + "TopUi" gives "Prefab/Ui/Top/TopUi".
        string fullPath = path + name;
        return fullPath;
    }
}
