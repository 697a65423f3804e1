/*
 * Drives the settings popup. Activate fills the Facebook, sound and coupon sections and tells
 * ClCtrl that a UI popup is open, and OnDestroy undoes that. Toggle buttons flip a flag on the
 * cached save data, store it through ClCtrl and redraw. Other buttons open the album, mail or
 * coupon screens, clear the saved data and reload the scene, or start the Facebook login and
 * page-like flows; the like reward is granted when the app resumes.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using SA.Common.Pattern;

[System.Serializable]
public class SettingFaceBook
{
	public GameObject _loginBtn;
	public GameObject _linkedUi;
	public UILabel _appIdLb;	
}


public class SettingUiCtrl : UiCtrl 
{
	public SettingFaceBook _fbSettingUi;
	public WidgetSupport _fbLikeBtn;

	public GameObject _couponGo;

	public UILabel _fbLikeBtnLb;

	public UILabel _bgmLb;
	public UILabel _soundLb;
	public UILabel _pushLb;

	SettingSaveData _settingSaveData;
	/// <summary>
	/// Set when the like page is opened and consumed on the next resume to grant the reward.
	/// </summary>
	bool isFaceBookLike = false;

	string FB_LIKE_URL = @"https://www.facebook.com/examplegame_US-1000000000000001";
	string FB_LIKE_KR_URL = @"https://www.facebook.com/examplegame/?ref=ts&fref=ts";
	string FB_LIKE_JP_URL = @"https://www.facebook.com/examplegame_JP-1000000000000002";
	string FB_LIKE_TW_URL = @"https://www.facebook.com/examplegame_TW-1000000000000003";

	public override void Activate(IUiData uiData = null)
	{
		UpdateUi();
		// Paired with the false call in OnDestroy, so closing by destroying this object clears the
		// flag.
		ClCtrl.Instance.UiPopUpActive(true);
	}

	void OnDestroy()
	{
		ClCtrl.Instance.UiPopUpActive(false);
	}

	void UpdateUi()
	{
		UpdateUiOfFb();
		UpdateUiOfBase();
		UpdateUiOfCoupon();
	}

	void UpdateUiOfBase()
	{
		// Caches the save data that the toggle handlers modify, so the toggles depend on this
		// having run from Activate first.
		_settingSaveData = ClCtrl.Instance.GetSettingSaveData();

		_bgmLb.text = !_settingSaveData._isBgmOn ? CapDbMgr.GetCap("on") : CapDbMgr.GetCap("off");
		_soundLb.text = !_settingSaveData._isSoundOn ? CapDbMgr.GetCap("on") : CapDbMgr.GetCap("off");
		_pushLb.text = !_settingSaveData._isPushOn ? CapDbMgr.GetCap("on") : CapDbMgr.GetCap("off");
	}

	void UpdateUiOfFb()
	{		
		bool isLike = SaveMgr.IsFaceBookLike();
		string likeStr = !isLike ? CapDbMgr.GetCap("confirm") : CapDbMgr.GetCap("accept_complete");

		_fbLikeBtnLb.text = likeStr;
		_fbLikeBtn.Change(!isLike);

		// A linked account shows its stored id and hides the login button; otherwise only the
		// login button shows.
		if(Singleton<NetworkMgr>.Instance.IsFacebookUser())
		{
			_fbSettingUi._appIdLb.text = CapDbMgr.GetCap("face_book_app_id", SaveMgr.LoadFaceBookId());			
			NGUITools.SetActive(_fbSettingUi._linkedUi, true);
			NGUITools.SetActive(_fbSettingUi._loginBtn, false);
		}
		else
		{
			NGUITools.SetActive(_fbSettingUi._linkedUi, false);
			NGUITools.SetActive(_fbSettingUi._loginBtn, true);
		}
	}

	void UpdateUiOfCoupon()
	{
		bool isUseCoupon = Singleton<BecomeAdPlugin>.Instance.isUseBecomeAd();
		NGUITools.SetActive(_couponGo, isUseCoupon);
	}

	public void OnClickAlbumView()
	{
		// Opened as a sibling under the same parent, after which this popup destroys itself, as
		// the mail button also does.
		GameObject go = PrefabFunc.InstantiatePrefab(UiId.AlbumUi, transform.parent.gameObject);
		go.GetComponent<UiCtrl>().Activate();

		OnClickExit();
	}

	public void OnClickBgm()
	{
		_settingSaveData._isBgmOn = !_settingSaveData._isBgmOn;
		// The flag is stored before the music is started or stopped, and UpdateUi then re-reads
		// the save data from ClCtrl.
		ClCtrl.Instance.SetSettingSaveData(_settingSaveData);

		if(_settingSaveData._isBgmOn == false)
		{
			SoundMgr.Instance.StopBgm();
		}
		else
		{
			SoundMgr.Instance.PlayBgm();
		}

		UpdateUi();
	}

	public void OnClickSound()
	{
		_settingSaveData._isSoundOn = !_settingSaveData._isSoundOn;
		ClCtrl.Instance.SetSettingSaveData(_settingSaveData);
		
		UpdateUi();
	}

	public void OnClickPush()
	{
		_settingSaveData._isPushOn = !_settingSaveData._isPushOn;
		ClCtrl.Instance.SetSettingSaveData(_settingSaveData);
		
		// The new push flag is also passed to the plugin's LiveOps service.
		IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.enableService(_settingSaveData._isPushOn);
				
		UpdateUi();
	}

	public void OnClickCoupon()
	{	
		GameObject go = PrefabFunc.InstantiatePrefab(UiId.CouponUi, transform.parent.gameObject);
		go.GetComponent<UiCtrl>().Activate();
	}

	public void OnClickMail()
	{
		GameObject go = PrefabFunc.InstantiatePrefab(UiId.MailUi, transform.parent.gameObject);
		go.GetComponent<UiCtrl>().Activate();

		OnClickExit();
	}

	public void OnClickExit()
	{
		Destroy(this.gameObject);
	}

	public void OnClickCacheClear()
	{
		// Deletes every saved key, then resets popups, sound and client logic and reloads
		// BattleScene, so the game restarts without the saved keys.
		SaveMgr.DeleteAllKey();
		InitScene();
	}

	void InitScene()
	{
		PopUpMgr.Instance.Reset();
		SoundMgr.Instance.Reset();

		ClCtrl.Instance.SetClientLogic(null);
		UnityEngine.SceneManagement.SceneManager.LoadScene("BattleScene");
	}

	void AuthCallback(ILoginResult authResult)
	{
		if (FB.IsLoggedIn)
		{ 
			string fbUserId = authResult.AccessToken.UserId;

			// Asks the server whether this Facebook id already has data. On Pass a popup lets the
			// player either load that data by restarting the scene or save under the id. Fail
			// saves directly, and Error shows a network toast.
			Singleton<NetworkMgr>.Instance.IsFaceBookIdExist(fbUserId, (result)=>
			{
				// 해당 아이디가 있을때
				if(result == BaseCallBackResult.Pass)
				{									
					PopUpMgr.Instance.SendToPopUp(PopUpId.FaceBookLinkPopUp, 
						new FaceBookLinkPopUpData( fbUserId, (linkResult)=>
					{						
						if(linkResult == FaceBookLinkResult.Load)
						{
							InitScene();
						}
						else if(linkResult == FaceBookLinkResult.Save)
						{
							SaveFaceBookId(fbUserId);
						}
					}));
				}
				// 해당 아이디가 없을때
				else if(result == BaseCallBackResult.Fail)
				{
					SaveFaceBookId(fbUserId);
				}
				// 네트워크 에러
				else if(result == BaseCallBackResult.Error)
				{
					PopUpMgr.Instance.SendToastMsg( CapDbMgr.GetCap("network_error"), ToastStatus.Negative );
				}
			});
		}
		else
		{
			PopUpMgr.Instance.SendToastMsg( CapDbMgr.GetCap("facebook_link_fail"), ToastStatus.Negative );
		}
	}

	void SaveFaceBookId(string fbUserId)
	{
		PopUpMgr.Instance.ActiveConnectPopUp(true);
		Singleton<NetworkMgr>.Instance.SaveFaceBookId(fbUserId, (result)=>
		{				
			// The connect popup is hidden whatever the result, and the Facebook section is
			// redrawn.
			PopUpMgr.Instance.ActiveConnectPopUp(false);
			UpdateUiOfFb();
		});
	}

	public void OnClickFaceBook()
	{
		List<string> permissionsWithPublish = new List<string>();
		permissionsWithPublish.Add("public_profile");
		// Only the public_profile read permission is requested, and AuthCallback handles the
		// result.
		FB.LogInWithReadPermissions(permissionsWithPublish, AuthCallback);
	}	

	public void OnClickFaceBookLike()
	{
		isFaceBookLike = true;

		// The default page is used unless the system language is Korean, Japanese or Traditional
		// Chinese.
		string url = FB_LIKE_URL;

		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			url = FB_LIKE_KR_URL;
		}
		else if(Application.systemLanguage == SystemLanguage.Japanese)
		{
			url = FB_LIKE_JP_URL;
		}
		else if(Application.systemLanguage == SystemLanguage.ChineseTraditional)
		{
			url = FB_LIKE_TW_URL;
		}

		Application.OpenURL(url);
	}

	void FaceBookLikeReward()
	{
		int cost = 30;
		
		// 좋아요는 한번만 가능 하기 때문에 저장해준다.
		SaveMgr.SaveFaceBookLike();

		// 보상 (페북 좋아요)
		TakeRewardResult takeRewardResult = ClCtrl.Instance.TakeReward( RewardType.Cash, cost);

		// 팝업을 띄우는 형태
        PopUpMgr.Instance.SendToPopUp(PopUpId.RewardTakePopUp,
				new RewardTakePopUpData(CapDbMgr.GetCap("congratulation"), takeRewardResult.rewardList));

        UpdateUiOfFb();
	}

	void OnApplicationPause(bool pause)
	{
		if(pause == false && isFaceBookLike == true)
		{
			// Cleared before the grant, so each opening of the page pays out once, on the first
			// resume after it.
			isFaceBookLike = false;
			FaceBookLikeReward();
		}
	}

}
