/*
 * Shows a list of rewards one at a time. Activate hides the ad icon if it is showing, remembers
 * that it did, and sets the title. Then, for the reward at _nowRewardIdx, it shows a description,
 * an icon sprite, or a character model for character rewards, along with sounds and an effect
 * animation. Each confirm advances the index. Past the last reward, it restores the ad icon only
 * if this popup hid it, and closes. Otherwise it clears the previous icon and model before showing
 * the next reward.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class RewardTakePopUpCtrl : PopUpCtrl {
    [SerializeField]
    public UILabel _titleLb = null;

    [SerializeField]
    public UILabel _descLb = null;

    [SerializeField]
    public UISprite _iconSp = null;

    [SerializeField]
    public GameObject _charRoot = null;

	[SerializeField]
	public SkeletonAnimation effectAnim = null;

    private RewardTakePopUpData _popUpData = null;

    /// <summary>
    /// The character model spawned for the current reward; it is destroyed when advancing so that
    /// models do not pile up under _charRoot.
    /// </summary>
    GameObject meshGo = null;

    int _nowRewardIdx = 0;

    /// <summary>
    /// True only when this popup hid the ad icon, so closing re-requests the icon only in that
    /// case.
    /// </summary>
    bool _adIconHide = false;

    public override void Activate(PopUpData popUpData = null) {
        _popUpData = popUpData as RewardTakePopUpData;
        UpdateUiOfBase();
        UpdateUi();
    }

    private void UpdateUi() {
        // Requires a non-empty list: index 0 of an empty List throws ArgumentOutOfRangeException.
        ExtraReward reward = _popUpData._rewardList[_nowRewardIdx];
        UpdateUiOfDesc(reward);
        UpdateUiOfIcon(reward);
        UpdateUiOfMesh(reward);
		ShowEffect();
    }

	private void ShowEffect()
	{
		SoundMgr.Instance.PlaySound("Enhance");
		SoundMgr.Instance.PlaySound("PvPWin");
		// Track 0 and no loop: each reward replays the item-box effect once, replacing whatever
		// was playing on that track.
		effectAnim.AnimationState.SetAnimation(0, "effect_itemBox2", false);
	}

    private void UpdateUiOfBase() {
        if(BC21ADLib.IsShowAdIcon()) {
            _adIconHide = true;
            BC21ADLib.HideADIcon();
        }
        _titleLb.text = _popUpData._title;
        NGUITools.SetActive(_charRoot, false);
        NGUITools.SetActive(_iconSp.gameObject, false);
    }

    private void UpdateUiOfDesc(ExtraReward reward) {
        string desc = string.Empty;
        RewardType rewardType = reward.Type;
        // Reward types that are not listed leave the description empty.
        if(rewardType == RewardType.Coin || rewardType == RewardType.Cash) {
            desc = string.Format("{0:##,##0}", reward.value);
        } else if(rewardType == RewardType.Item_Grade_2_5
            || rewardType == RewardType.Item_Grade_2_5_x10
            || rewardType == RewardType.Item_Grade_3_6
            || rewardType == RewardType.Item_Grade_3_6_x10
            || rewardType == RewardType.Item_Box_1
            || rewardType == RewardType.Item_Box_2
            || rewardType == RewardType.Item_Box_3
            || rewardType == RewardType.Item_All_Grade_5) {
            desc = CapDbMgr.GetCap("item_gift");
        } else if(rewardType == RewardType.Char
            || rewardType == RewardType.Char_Skin
            || rewardType == RewardType.Char_All_Skin) {
            // For character rewards, value is the character id used to look up the name caption.
            CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(reward.value);
            desc = CapDbMgr.GetCap(charDbData.nameCapId);
        }
        _descLb.text = desc;
    }

    private void UpdateUiOfIcon(ExtraReward reward) {
        string iconSpName = string.Empty;
        RewardType rewardType = reward.Type;
        if(rewardType == RewardType.Coin) {
            iconSpName = "object_coin_get";
        }else if(rewardType == RewardType.Cash) {
            iconSpName = "object_diamond_get";
        } else if(rewardType == RewardType.Item_Grade_2_5
            || rewardType == RewardType.Item_Grade_2_5_x10
            || rewardType == RewardType.Item_Box_1
            || rewardType == RewardType.Item_Box_2
            || rewardType == RewardType.Item_Box_3) {
            iconSpName = "object_box_get";
        } else if(rewardType == RewardType.Item_Grade_3_6
            || rewardType == RewardType.Item_Grade_3_6_x10
            || rewardType == RewardType.Item_All_Grade_5) {
            iconSpName = "object_box2_get";
        }
        // Character rewards set no icon name, so the icon stays hidden as left by UpdateUiOfBase
        // or OnClickConfirm.
        if(!string.IsNullOrEmpty(iconSpName)) {
            _iconSp.spriteName = iconSpName;
            NGUITools.SetActive(_iconSp.gameObject, true);
        }
    }

    private void UpdateUiOfMesh(ExtraReward reward) {
        if(reward.Type == RewardType.Char
            || reward.Type == RewardType.Char_All_Skin
            || reward.Type == RewardType.Char_Skin) {
            CharDbData charDbData = DbSingleton<CharDbMgr>.Instance.GetDbData(reward.value);
            // The model's prefab path comes from the character table. A sorting order of 910 draws
            // it in front of the popup, and extraValue selects the skin.
            meshGo = PrefabFunc.InstantiatePrefab(charDbData.path, _charRoot);
            CharUiCtrl charUiCtrl = meshGo.AddComponent<CharUiCtrl>();
            charUiCtrl.Init();
            charUiCtrl.SetSortingOrder(910);
            charUiCtrl.SetAnim(CharUiAnim.Atk);
            charUiCtrl.SkinChange(reward.extraValue);
        }
        // The character root is shown only when a model exists.
        if(meshGo != null) {
            NGUITools.SetActive(_charRoot, true);
        }
    }

    public void OnClickConfirm() {
        _nowRewardIdx++;
        // With three rewards, confirms move the index to 1 and 2, showing each reward; the third
        // confirm reaches 3 and closes.
        if(_popUpData._rewardList.Count <= _nowRewardIdx) {
            if(_adIconHide) {
                BC21ADLib.ReqADIcon(true);
            }
            OnClickExitBase();
        } else {
            // Hides both displays first, and UpdateUi shows again only the one the next reward
            // needs.
            NGUITools.SetActive(_charRoot, false);
            NGUITools.SetActive(_iconSp.gameObject, false);
            if(meshGo != null) {
                Destroy(meshGo);
                meshGo = null;
            }
            UpdateUi();
        }
    }
}

public class RewardTakePopUpData : PopUpData {
    public string _title { get; private set; }
    public List<ExtraReward> _rewardList { get; private set; }

    public RewardTakePopUpData(string title, List<ExtraReward> rewardList) {
        this._title = title;
        this._rewardList = rewardList;
    }
}
