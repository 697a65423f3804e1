/*
 * Wraps a Parse backend for a Unity game, with every server call run as a coroutine. Each call
 * starts a Parse Task, polls it through Waiting, checks it with IsSuccess, and then reports
 * through a Debug log, a toast, a popup or a callback. Login must run first: it configures the
 * client, makes sure a stored guest account exists, signs in, and uploads local progress. The
 * later calls rely on the ParseUser.CurrentUser that login leaves behind. Player state moves
 * between ClCtrl and UserInfo or PvPPlayerInfo records, either as plain fields or as JSON strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Parse;
using JsonFx.Json;
using System.Threading.Tasks;

/// <summary>
/// Parse lib 를 이용한 Server Control
/// 
/// Baas ( Back-end as a service ) 방식으로 Customize
/// 
/// </summary>
public class NetworkMgr : Singleton<NetworkMgr> {

	/// <summary>
	/// The Parse username of this device. It is the ObjectId of a UserId record, loaded from
	/// SaveMgr or set when a guest record is created.
	/// </summary>
	string userId = string.Empty;
	/// <summary>
	/// Result of the current login run. Login resets it to None, the login steps overwrite it on
	/// failure, and the login callback receives its final value.
	/// </summary>
	ParseErrorMessage LoginResult = ParseErrorMessage.None;

	/// <summary>
	/// One-shot flag for the enemy searches. It lets a failed search retry once in the opposite
	/// point direction, and each public search entry resets it to false.
	/// </summary>
	bool isLoop = false;

	/// <summary>
	/// Points the Parse client at the server and registers the record subclasses. Login calls it on
	/// every run, so it must happen before any query or ParseObject.Create in this class.
	/// </summary>
	public void Init()
	{
		ParseClient.Configuration parseCon;
		parseCon = new ParseClient.Configuration ();
		parseCon.ApplicationId =  "YOUR_PARSE_APP_ID";
		parseCon.Server = "http://parse.example/parse/YOUR_PARSE_APP_ID";
		parseCon.WindowsKey = string.Empty;
		ParseClient.Initialize(parseCon);

		// Registration lets ParseQuery<T> and ParseObject.Create<T> work with these typed
		// subclasses, so it has to come before any such use.
		ParseObject.RegisterSubclass<UserId> ();
		ParseObject.RegisterSubclass<UserInfo> ();
		ParseObject.RegisterSubclass<PvPPlayerInfo> ();
		ParseObject.RegisterSubclass<NetworkInfo> ();
	}

	/// <summary>
	/// True when SaveMgr holds a non-empty Facebook id. Nothing here checks the server.
	/// </summary>
	public bool IsFacebookUser()
	{
		string tempFaceBookId = SaveMgr.LoadFaceBookId ();
		if (string.IsNullOrEmpty (tempFaceBookId))
			return false;
		return true;
	}

    /// <summary>
    /// Entry point for sign-in. The callback, if given, runs after the whole login coroutine chain
    /// ends and receives LoginResult, which stays None on success.
    /// </summary>
    public void Login(Action<ParseErrorMessage> _onCompleteCallBack = null)
    {
		Init ();
        LoginResult = ParseErrorMessage.None;
        StartCoroutine(LoginStart(_onCompleteCallBack));
    }

    IEnumerator LoginStart(Action<ParseErrorMessage> _onCompleteCallBack)
    {
        // Nesting with yield return StartCoroutine waits for LoginAsync to finish, so the callback
        // sees the final LoginResult.
        yield return StartCoroutine(LoginAsync());
        if (_onCompleteCallBack != null) _onCompleteCallBack(LoginResult);
    }

    /// <summary>
    /// Makes sure a stored account exists, then logs in with it. With no stored id, it creates a
    /// guest UserId record, uses that record's ObjectId as the username and signs up a new
    /// ParseUser. Only after that does it log in with the stored id and password.
    /// </summary>
    IEnumerator LoginAsync()
    {
		userId = SaveMgr.LoadUserId ();
		if (string.IsNullOrEmpty (userId)) {
			// A session from an earlier account is logged out first, so the new guest signs up and
			// logs in from a clean state.
			if (ParseUser.CurrentUser != null) {
				var logout = ParseUser.LogOutAsync ();
				yield return StartCoroutine (Waiting (logout));
			}

			yield return StartCoroutine (CreateGuestUser ());

			// userId is only filled when CreateGuestUser succeeded. On failure LoginResult is
			// already set, and the check below stops the login.
			if (string.IsNullOrEmpty (userId) == false) {
				ParseUser user = new ParseUser ();
				user.Username = userId;
				// Format "N" gives 32 hex digits with no dashes. The password is stored locally
				// before sign-up because the later LogInAsync reads it back from SaveMgr.
				string password = Guid.NewGuid ().ToString ("N");
				SaveMgr.SaveUserPassword (password);
				user.Password = password;
				user.Email = userId + "@gmail.com";

				// Both public flags are off and no per-user grant is added, so access to the user
				// record falls to the server's own rules for the owner.
				ParseACL userACL = new ParseACL ();
				userACL.PublicReadAccess = false;
				userACL.PublicWriteAccess = false;
				user.ACL = userACL;

				var signUp = user.SignUpAsync ();
				yield return StartCoroutine (Waiting (signUp));
				// A failed sign-up is only logged and leaves LoginResult at None. The login
				// attempt below still runs and sets Login_ParseLoginErr if it fails.
				if (IsSuccess (signUp)) {
					Debug.Log ("SignUp Complete.");
				}
			}
		}

		// Any error set so far, such as a failed guest creation, ends the coroutine before a login
		// is tried.
		if (LoginResult != ParseErrorMessage.None) {
			Debug.Log ("Login Error - " + LoginResult.ToString ());
			yield break;
		}

		// For a returning device, both userId and password come from SaveMgr, so a lost stored
		// password means this login fails.
		var loginTask = ParseUser.LogInAsync (userId, SaveMgr.LoadUserPassword ());
		yield return StartCoroutine (Waiting (loginTask));
		if (IsSuccess (loginTask)) {
			Debug.Log ("Login Success.");
			// After a successful login, the current local state from ClCtrl is pushed to this
			// user's UserInfo record.
			yield return StartCoroutine (SaveUserInfoCor ());
		} else {
			LoginResult = ParseErrorMessage.Login_ParseLoginErr;
		}
    }


	/// <summary>
	/// Saves an empty UserId record so the server assigns an ObjectId. That id becomes both userId
	/// and the stored id, so later runs skip guest creation.
	/// </summary>
	IEnumerator CreateGuestUser()
	{
		var user = ParseObject.Create<UserId>();
		var task = user.SaveAsync();
		yield return StartCoroutine(Waiting(task));
		if (IsSuccess(task)) 
		{
			Debug.Log("Create Guest User Success.");
			userId = user.ObjectId;
			SaveMgr.SaveUserId ( user.ObjectId );
		} else {
			LoginResult = ParseErrorMessage.Login_CreateGuestErr;
		}
	}

	/// <summary>
	/// Fetches this device's UserId record by userId. Only when it has no ACL does it set a private
	/// ACL that grants read access to the current user, then saves it. A record that already has an
	/// ACL is left unchanged.
	/// </summary>
	IEnumerator SetUserInfoPermission()
	{
		var query = new ParseQuery<UserId> ().GetAsync (userId);
		yield return StartCoroutine(Waiting(query));
		if (IsSuccess (query)) {
			if (query.Result.ACL == null) {
				ParseACL acl = new ParseACL ();
				acl.PublicReadAccess = false;
				acl.PublicWriteAccess = false;
				acl.SetReadAccess (ParseUser.CurrentUser, true);
				query.Result.ACL = acl;

				var task = query.Result.SaveAsync();
				yield return StartCoroutine(Waiting(task));
				if (IsSuccess(task)) {
					Debug.Log ("SetUserInfoPermission Success.");
				} else {
					LoginResult = ParseErrorMessage.Login_SetPermission;
				}
			}
		} else {
			LoginResult = ParseErrorMessage.Login_GetUserIdErr;
		}

		// Yields one more frame before the coroutine ends.
		yield return 0;
	}

	/// <summary>
	/// Turns a Parse Task into something a coroutine can wait on: it yields every frame until the
	/// task completes. A fault or cancel is only logged, never rethrown, so each caller must check
	/// IsSuccess afterwards.
	/// </summary>
	IEnumerator Waiting(Task _t) {
		while (_t.IsCompleted == false) yield return 0;
		if (_t.IsFaulted || _t.IsCanceled) {
			if (_t.Exception.InnerExceptions != null) {
				foreach (Exception e in _t.Exception.InnerExceptions) {
					Debug.Log ("ParseError : " + e);
				}
			}
		}
	}

	/// <summary>
	/// Treats any task that is neither faulted nor canceled as a success. It is only meaningful
	/// after Waiting, because a task that is still running would also pass.
	/// </summary>
	bool IsSuccess(Task _t) {
		if (_t.IsFaulted == false && _t.IsCanceled == false) return true;
		return false;
	}

	public void SaveTeamName(string teamName)
	{
		StartCoroutine(SaveTeamNameCor(teamName));
	}

	/// <summary>
	/// Finds this user's UserInfo record by UserId. It sets TeamName and also refreshes the PvPInfo
	/// JSON from ClCtrl, so both are saved in one write.
	/// </summary>
	IEnumerator SaveTeamNameCor(string teamName)
	{
		// Needs a logged-in ParseUser, since CurrentUser.ObjectId is read directly.
		var query = new ParseQuery<UserInfo>().WhereEqualTo("UserId", ParseUser.CurrentUser.ObjectId).FirstAsync();
		yield return StartCoroutine(Waiting(query));
		if (IsSuccess (query)) {
			query.Result["TeamName"] = teamName;

			var pvpInfo = ClCtrl.Instance.GetPvPInfo();
			string pvpInfoValue = JsonWriter.Serialize(pvpInfo);
			query.Result["PvPInfo"] = pvpInfoValue;

			var task = query.Result.SaveAsync();
			yield return StartCoroutine(Waiting(task));
			if (IsSuccess(task)) {
				Debug.Log ("Team Name Save Success");
			}
		}
	}

	public void IsFaceBookIdExist(string faceBookId, BaseCallBack resultCb)
	{
		StartCoroutine (IsFaceBookIdExistCor (faceBookId, resultCb));
	}

	/// <summary>
	/// Counts UserInfo records that carry this Facebook id. The callback gets Pass when at least
	/// one exists, Fail when none do, and Error when the count query fails.
	/// </summary>
	IEnumerator IsFaceBookIdExistCor(string faceBookId, BaseCallBack resultCb)
	{
		var query = new ParseQuery<UserInfo>().WhereEqualTo("FaceBookId", faceBookId).CountAsync();
		yield return StartCoroutine(Waiting(query));

		var result = BaseCallBackResult.Error;

		if (IsSuccess (query)) {
			result = query.Result > 0 ? BaseCallBackResult.Pass : BaseCallBackResult.Fail;
		}
		resultCb (result);
	}

	public void SaveFaceBookId(string faceBookId, BaseCallBack resultCb = null)
	{
		StartCoroutine (SaveFaceBookIdCor (faceBookId, resultCb));
	}

	/// <summary>
	/// Writes the Facebook id onto the current user's UserInfo and, on success, to SaveMgr. The
	/// outcome is shown only as a toast. resultCb, when given, always receives Pass, whatever the
	/// save result.
	/// </summary>
	IEnumerator SaveFaceBookIdCor(string faceBookId, BaseCallBack resultCb = null)
	{
		var query = new ParseQuery<UserInfo>().WhereEqualTo("UserId", ParseUser.CurrentUser.ObjectId).FirstAsync();
		yield return StartCoroutine(Waiting(query));
		if (IsSuccess (query)) {
			query.Result["FaceBookId"] = faceBookId;

			var task = query.Result.SaveAsync();
			yield return StartCoroutine(Waiting(task));
			if (IsSuccess(task)) {
				SaveMgr.SaveFaceBookId (faceBookId);
				PopUpMgr.Instance.SendToastMsg ( CapDbMgr.GetCap("facebook_link_success"), ToastStatus.Positive );
			} else {
				PopUpMgr.Instance.SendToastMsg ( CapDbMgr.GetCap("facebook_link_fail"), ToastStatus.Negative );
			}
		} else {
			PopUpMgr.Instance.SendToastMsg ( CapDbMgr.GetCap("facebook_link_fail"), ToastStatus.Negative );
		}

		if ( resultCb != null )
			resultCb (BaseCallBackResult.Pass);
	}

	/// <summary>
	/// Clears FaceBookId on the first UserInfo that holds it. The callback gets Pass only when both
	/// the lookup and the save succeed, and Fail otherwise.
	/// </summary>
	IEnumerator DeleteFaceBookIdCor(string faceBookId, BaseCallBack resultCb)
	{
		var query = new ParseQuery<UserInfo>().WhereEqualTo("FaceBookId", faceBookId).FirstAsync();
		yield return StartCoroutine(Waiting(query));
		if (IsSuccess (query)) {
			query.Result["FaceBookId"] = string.Empty;

			var task = query.Result.SaveAsync();
			yield return StartCoroutine(Waiting(task));
			if (IsSuccess(task)) {
				resultCb (BaseCallBackResult.Pass);
			} else {
				resultCb (BaseCallBackResult.Fail);
			}
		} else {
			resultCb (BaseCallBackResult.Fail);
		}
	}

	public void IsTeamNameExist(string teamName, BaseCallBack resultCb)
	{
		StartCoroutine (IsTeamNameExistCor (teamName, resultCb));
	}

	/// <summary>
	/// The result is inverted compared with the Facebook check: Pass means no record uses the name,
	/// so it is free. Fail covers both a taken name and a failed query.
	/// </summary>
	IEnumerator IsTeamNameExistCor(string teamName, BaseCallBack resultCb)
	{
		var query = new ParseQuery<UserInfo>().WhereEqualTo("TeamName", teamName).CountAsync();
		yield return StartCoroutine(Waiting(query));

		// Starting at Fail means a query error reports the name as unavailable.
		var result = BaseCallBackResult.Fail;

		if (IsSuccess (query)) {
			result = query.Result > 0 ? BaseCallBackResult.Fail : BaseCallBackResult.Pass;
		}
		resultCb (result);
	}

	public void SaveUserInfo()
	{
		StartCoroutine (SaveUserInfoCor ());
	}

	/// <summary>
	/// Upserts the current user's UserInfo. It reuses the first record whose UserId matches, or
	/// creates a new one when that lookup fails, then copies every value from ClCtrl and saves the
	/// record.
	/// </summary>
	IEnumerator SaveUserInfoCor()
	{
		var query = new ParseQuery<UserInfo>().WhereEqualTo("UserId", ParseUser.CurrentUser.ObjectId).FirstAsync();
		yield return StartCoroutine(Waiting(query));
		ParseObject userInfo = null;
		if (IsSuccess (query)) {
			userInfo = query.Result;
		} else {
			userInfo = ParseObject.Create<UserInfo> ();
		}
		// UserId is set on both paths, so a newly created record can be found by later lookups.
		userInfo ["UserId"] = ParseUser.CurrentUser.ObjectId;


		userInfo ["SandbagId"] = ClCtrl.Instance.GetSandbagId ();
		userInfo ["AutoGetLv"] = ClCtrl.Instance.GetAutoGetLv ();
		userInfo ["MadnessSkillLv"] = ClCtrl.Instance.GetMadnessSkillLv ();
		userInfo ["AutoPunchLv"] = ClCtrl.Instance.GetAutoPunchLv ();

		userInfo ["Cash"] = ClCtrl.Instance.GetCash ();
		userInfo ["Coin"] = ClCtrl.Instance.GetCoin ();

		// Structured state is stored as JSON strings. LoadUserInfoCor reads each field back with
		// JsonReader and the matching type, so any field renamed here must also be renamed there.
		var charStatus = ClCtrl.Instance.GetCharStatus();
		string charStatusValue = JsonWriter.Serialize(charStatus);
		userInfo["CharStatus"] = charStatusValue;

		var challengeBaseInfo = ClCtrl.Instance.GetChallengeBaseInfo();
		string challengeBaseInfoValue = JsonWriter.Serialize(challengeBaseInfo);
		userInfo["ChallengeBaseInfo"] = challengeBaseInfoValue;

		var invenItem = ClCtrl.Instance.GetInvenItem();
		string InvenItemValue = JsonWriter.Serialize(invenItem);
		userInfo["InvenItem"] = InvenItemValue;

		var invenSize = ClCtrl.Instance.GetInvenSize();
		string InvenSizeValue = JsonWriter.Serialize(invenSize);
		userInfo["InvenSize"] = InvenSizeValue;

		var pvpInfo = ClCtrl.Instance.GetPvPInfo();
		string pvpInfoValue = JsonWriter.Serialize(pvpInfo);
		userInfo["PvPInfo"] = pvpInfoValue;

		var missionInfo = ClCtrl.Instance.GetMissionInfo();
		string missionInfoValue = JsonWriter.Serialize(missionInfo);
		userInfo["MissionInfo"] = missionInfoValue;

		var shopBuyInfo = ClCtrl.Instance.GetShopBuyInfo();
		string shopBuyInfoValue = JsonWriter.Serialize(shopBuyInfo);
		userInfo["ShopBuyInfo"] = shopBuyInfoValue;

		var tutorialData = ClCtrl.Instance.GetTutorialData();
		string tutorialDataValue = JsonWriter.Serialize(tutorialData);
		userInfo["TutorialData"] = tutorialDataValue;

		var task = userInfo.SaveAsync();
		yield return StartCoroutine(Waiting(task));
		if (IsSuccess(task)) {
			Debug.Log ("UserInfo Save Success");
		}
	}
		
	public void LoadUserInfo(string faceBookId, BaseCallBack resultCb)
	{
		PopUpMgr.Instance.ActiveConnectPopUp (true);
		StartCoroutine (LoadUserInfoCor (faceBookId, resultCb));
	}

	/// <summary>
	/// Restores progress from the UserInfo record linked to a Facebook id. It pushes each field
	/// into ClCtrl, then moves the link: the id is cleared on the old record and, if that works,
	/// written to the current user's record and saved locally.
	/// </summary>
	IEnumerator LoadUserInfoCor(string faceBookId, BaseCallBack resultCb)
	{
		var query = new ParseQuery<UserInfo>().WhereEqualTo("FaceBookId", faceBookId).FirstAsync();
		yield return StartCoroutine(Waiting(query));
		if (IsSuccess (query)) {
			var userInfo = query.Result;

			// Numeric fields are read with the same types used when saving: int for levels and
			// ids, long for Cash and Coin.
			int value_SandbagId = userInfo.Get<int> ("SandbagId");
			ClCtrl.Instance.SetSandbagId ( value_SandbagId );
			int value_AutoGetLv = userInfo.Get<int> ("AutoGetLv");
			ClCtrl.Instance.SetAutoGetLv ( value_AutoGetLv );
			int value_MadnessSkillLv = userInfo.Get<int> ("MadnessSkillLv");
			ClCtrl.Instance.SetMadnessSkillLv ( value_MadnessSkillLv );
			int value_AutoPunchLv = userInfo.Get<int> ("AutoPunchLv");
			ClCtrl.Instance.SetAutoPunchLv ( value_AutoPunchLv );

			long value_Cash = userInfo.Get<long> ("Cash");
			ClCtrl.Instance.SetCash ( value_Cash );
			long value_Coin = userInfo.Get<long> ("Coin");
			ClCtrl.Instance.SetCoin ( value_Coin );

			// Each JSON field is parsed into a generic object first, then coerced to its concrete
			// type before it is handed to ClCtrl.
			var value_CharStatus = userInfo.Get<string>("CharStatus");
			var value_CharStatusJson = JsonReader.Deserialize(value_CharStatus);
			var val_charStatus = JsonReader.CoerceType<CharStatus>(value_CharStatusJson);
			ClCtrl.Instance.SetCharStatus( val_charStatus );

			var value_ChallengeBaseInfo = userInfo.Get<string>("ChallengeBaseInfo");
			var value_ChallengeBasJson = JsonReader.Deserialize(value_ChallengeBaseInfo);
			var val_challengeBaseInfo = JsonReader.CoerceType<ChallengeBaseInfo>(value_ChallengeBasJson);
			ClCtrl.Instance.SetChallengeBaseInfo ( val_challengeBaseInfo );

			var value_InvenItem = userInfo.Get<string>("InvenItem");
			var value_InvenItemJson = JsonReader.Deserialize(value_InvenItem);
			var val_Item = JsonReader.CoerceType<InvenItem>(value_InvenItemJson);
			ClCtrl.Instance.SetInvenItem ( val_Item );

			var value_InvenSize = userInfo.Get<string>("InvenSize");
			var value_InvenSizeJson = JsonReader.Deserialize(value_InvenSize);
			var val_InvenSize = JsonReader.CoerceType<InvenSize>(value_InvenSizeJson);
			ClCtrl.Instance.SetInvenSize ( val_InvenSize );

			var value_PvPInfo = userInfo.Get<string>("PvPInfo");
			var value_PvPInfoJson = JsonReader.Deserialize(value_PvPInfo);
			var val_PvPInfo = JsonReader.CoerceType<PvPInfo>(value_PvPInfoJson);
			ClCtrl.Instance.SetPvPInfo ( val_PvPInfo );

			var value_MissionInfo = userInfo.Get<string>("MissionInfo");
			var value_MissionJson = JsonReader.Deserialize(value_MissionInfo);
			var val_MissionInfo = JsonReader.CoerceType<MissionInfo>(value_MissionJson);
			ClCtrl.Instance.SetMissionInfo ( val_MissionInfo );

			var value_ShopBuyInfo = userInfo.Get<string>("ShopBuyInfo");
			var value_ShopBuyInfoJson = JsonReader.Deserialize(value_ShopBuyInfo);
			var val_ShopBuyInfo = JsonReader.CoerceType<ShopBuyInfo>(value_ShopBuyInfoJson);
			ClCtrl.Instance.SetShopBuyInfo ( val_ShopBuyInfo );

			var value_TutorialData = userInfo.Get<string>("TutorialData");
			var value_TutorialDataJson = JsonReader.Deserialize(value_TutorialData);
			var val_TutorialData = JsonReader.CoerceType<TutorialData>(value_TutorialDataJson);
			ClCtrl.Instance.SetTutorialData ( val_TutorialData );

			// resultCb is called later from the delete callback with that step's Pass or Fail. A
			// loaded record therefore reports Fail if clearing the old link fails.
			StartCoroutine ( DeleteFaceBookIdCor (faceBookId, (res) =>
				{
					if(res == BaseCallBackResult.Pass)
					{
						SaveMgr.SaveFaceBookId (faceBookId);
						StartCoroutine(SaveFaceBookIdCor(faceBookId, null));
					}
					resultCb (res);
					return;
				}
			));
		}
		else{ 
			resultCb (BaseCallBackResult.Fail);
		}
		// Runs as soon as the delete coroutine is started, so on the success path the popup closes
		// before resultCb is called.
		PopUpMgr.Instance.ActiveConnectPopUp (false);
	}

	public void FaceBookIdChange(string faceBookId, BaseCallBack resultCb)
	{
		PopUpMgr.Instance.ActiveConnectPopUp (true);
		StartCoroutine (FaceBookIdChangeCor (faceBookId, resultCb));
	}

	/// <summary>
	/// Moves a Facebook link to the current user without loading any data. It first confirms that a
	/// record holds the id, then clears it there and, on Pass, saves it onto the current user's
	/// UserInfo and locally.
	/// </summary>
	IEnumerator FaceBookIdChangeCor(string faceBookId, BaseCallBack resultCb)
	{
		var query = new ParseQuery<UserInfo>().WhereEqualTo("FaceBookId", faceBookId).FirstAsync();
		yield return StartCoroutine(Waiting(query));
		if (IsSuccess (query)) 
		{
			// Here the popup is closed inside the callback, so it stays open until the link move
			// has finished.
			StartCoroutine ( DeleteFaceBookIdCor (faceBookId, (res) =>
				{
					if(res == BaseCallBackResult.Pass)
					{
						StartCoroutine(SaveFaceBookIdCor(faceBookId, null));
						SaveMgr.SaveFaceBookId(faceBookId);
					}
					resultCb (res);
					PopUpMgr.Instance.ActiveConnectPopUp (false);
					return;
				}
			));
		}
		else{ 
			resultCb (BaseCallBackResult.Fail);
			PopUpMgr.Instance.ActiveConnectPopUp (false);
		}
	}

	public void SavePvPInfo()
	{
		StartCoroutine (SavePvPInfoCor ());
	}

	/// <summary>
	/// Upserts the current user's PvPPlayerInfo. It reuses the first record with this UserId or
	/// creates one, then copies PvP counters, team name, character JSON and equipped item ids from
	/// ClCtrl.
	/// </summary>
	IEnumerator SavePvPInfoCor()
	{
		var query = new ParseQuery<PvPPlayerInfo>().WhereEqualTo("UserId", ParseUser.CurrentUser.ObjectId).FirstAsync();
		yield return StartCoroutine(Waiting(query));
		ParseObject pvpInfo = null;
		if (IsSuccess (query)) {
			pvpInfo = query.Result;
		} else {
			pvpInfo = ParseObject.Create<PvPPlayerInfo> ();
		}

		var pvpBaseInfo = ClCtrl.Instance.GetPvPInfo ();

		var charStatus = ClCtrl.Instance.GetCharStatus();
		string charStatusValue = JsonWriter.Serialize(charStatus);

		pvpInfo ["UserId"] = ParseUser.CurrentUser.ObjectId;
		pvpInfo ["PvPPoint"] = pvpBaseInfo._pvpPoint;
		pvpInfo ["WinCnt"] = pvpBaseInfo._winCnt;
		pvpInfo ["LoseCnt"] = pvpBaseInfo._loseCnt;
		// TitleCnt is the number of entries in the challenge history list, not a stored counter.
		pvpInfo ["TitleCnt"] = ClCtrl.Instance.GetChallengeHistory()._list.Count;
		pvpInfo ["TotalChangeCnt"] = pvpBaseInfo._totalChangeCnt;
		pvpInfo ["TeamName"] = pvpBaseInfo._teamName;
		pvpInfo["CharStatus"] = charStatusValue;


		pvpInfo ["GlovesId"] = ClCtrl.Instance.GetEquipItemId (ItemParts.Gloves);
		pvpInfo ["HelmetId"] = ClCtrl.Instance.GetEquipItemId (ItemParts.Helmet);
		pvpInfo ["ArmorId"] = ClCtrl.Instance.GetEquipItemId (ItemParts.Armor);
		pvpInfo ["BootsId"] = ClCtrl.Instance.GetEquipItemId (ItemParts.Boots);
		pvpInfo ["GlassesId"] = ClCtrl.Instance.GetEquipItemId (ItemParts.Glasses);
		pvpInfo ["HeartItemId"] = ClCtrl.Instance.GetEquipItemId (ItemParts.Heart);

		var task = pvpInfo.SaveAsync();
		yield return StartCoroutine(Waiting(task));
		if (IsSuccess(task)) {
			Debug.Log ("PvP Info Save Success");
		}
	}

	public void SavePvPInfo( PlayerInfo playerInfo )
	{
		StartCoroutine (SavePvPInfoCor ( playerInfo ));
	}

	/// <summary>
	/// Always creates a new PvPPlayerInfo record from an externally built PlayerInfo. It never
	/// looks up an existing one, so each call adds another record.
	/// </summary>
	IEnumerator SavePvPInfoCor( PlayerInfo playerInfo )
	{
		var pvpInfo = ParseObject.Create<PvPPlayerInfo> ();

		var charStatus = new CharStatus ();
		charStatus._charList = playerInfo._charList;
		string charStatusValue = JsonWriter.Serialize(charStatus);

		// UserId is filled with the team name, because this PlayerInfo carries no user id.
		pvpInfo ["UserId"] = playerInfo._teamName;
		pvpInfo ["PvPPoint"] = playerInfo._pvpPoint;
		pvpInfo ["WinCnt"] = playerInfo._winCnt;
		pvpInfo ["LoseCnt"] = playerInfo._loseCnt;
		pvpInfo ["TitleCnt"] = playerInfo._titleCnt;
		pvpInfo ["TotalChangeCnt"] = playerInfo._totalChangeCnt;
		pvpInfo ["TeamName"] = playerInfo._teamName;
		pvpInfo["CharStatus"] = charStatusValue;


		pvpInfo ["GlovesId"] = playerInfo._glovesId;
		pvpInfo ["HelmetId"] = playerInfo._helmetId;
		pvpInfo ["ArmorId"] = playerInfo._armorId;
		pvpInfo ["BootsId"] = playerInfo._bootsId;
		pvpInfo ["GlassesId"] = playerInfo._glassesId;
		pvpInfo ["HeartItemId"] = playerInfo._heartItemId;

		var task = pvpInfo.SaveAsync();
		yield return StartCoroutine(Waiting(task));
		if (IsSuccess(task)) {
			Debug.Log ("PvP Info Save Success : " + playerInfo._teamName);
		}
	}

	public void GetRankInfo(PvPRankingType type, PvPRankInfoCallBack resultCb)
	{
		PopUpMgr.Instance.ActiveConnectPopUp (true);
		StartCoroutine (GetRankInfoCor (type, resultCb));
	}

	/// <summary>
	/// Builds the ranking for one ranking type. It makes two queries: a count of records above the
	/// player's own value, and the top 50 records in descending order. If either query fails, the
	/// callback gets null, even when the other one succeeded.
	/// </summary>
	IEnumerator GetRankInfoCor(PvPRankingType type, PvPRankInfoCallBack resultCb)
	{
		bool isFail = false;
		int rankLimit = 50;

		var pvpInfo = ClCtrl.Instance.GetPvPInfo ();

		var pvpRankInfo = new PvPRankInfo ();

		// ViewFunc maps the ranking type to the record field and to the player's own value for it,
		// so both queries compare the same field.
		string fieldName = ViewFunc.GetFieldNameByRankingType (type);
		long value = ViewFunc.GetValueByRankingType (type, pvpInfo);

		var rankQuery = new ParseQuery<PvPPlayerInfo> ().WhereGreaterThan (fieldName, value).CountAsync ();
		yield return StartCoroutine (Waiting (rankQuery));
		if (IsSuccess (rankQuery)) {
			// The rank is one more than the number of strictly higher values, so ties share a
			// rank. For example, 4 players above gives rank 5.
			pvpRankInfo._myRank = rankQuery.Result + 1;
		} else {
			Debug.Log ("Get My Rank Fail : " + type);
			isFail = true;
		}

		var query = new ParseQuery<PvPPlayerInfo>().OrderByDescending(fieldName).Limit(rankLimit).FindAsync();

		List<PlayerInfo> rankList = new List<PlayerInfo> ();

		yield return StartCoroutine(Waiting(query));
		if (IsSuccess (query)) {
			var pvpPlayerList = query.Result;

			// Each record's CharStatus JSON is decoded to get the character list for the entry. A
			// record with a missing or malformed value would fail here.
			foreach (var playerInfo in pvpPlayerList) {
				var val_charStatusJson = playerInfo.Get<string> ("CharStatus");
				var val_charStatusDeserialize = JsonReader.Deserialize (val_charStatusJson);
				var val_charStatus = JsonReader.CoerceType<CharStatus> (val_charStatusDeserialize);

				var item = new PlayerInfo {
					_pvpPoint = playerInfo.Get<int>("PvPPoint"), 
					_winCnt = playerInfo.Get<int>("WinCnt"),
					_loseCnt = playerInfo.Get<int>("LoseCnt"), 
					_heartItemId = playerInfo.Get<int>("HeartItemId"),
					_titleCnt = playerInfo.Get<int>("TitleCnt"),
					_totalChangeCnt = playerInfo.Get<int>("TotalChangeCnt"),
					_teamName = playerInfo.Get<string>("TeamName"),
					_charList = val_charStatus._charList
				};
				rankList.Add ( item );
			}

			pvpRankInfo._rankList.AddRange ( rankList );

		} else {
			Debug.Log ("Get Rank List Fail : " + type);
			isFail = true;
		}

		if (isFail) {
			resultCb ( null );
		} else {
			resultCb ( pvpRankInfo );
		}

		PopUpMgr.Instance.ActiveConnectPopUp (false);
	}

	public void GetPvPEnemy(long pvpPoint, List<string> exceptList, PvPPointTarget target, PvPEnemyCallBack resultCb)
	{
		isLoop = false;
		PopUpMgr.Instance.ActiveConnectPopUp (true);
		StartCoroutine (GetPvPEnemyCor (pvpPoint, exceptList, target, resultCb));
	}

	/// <summary>
	/// Finds the nearest opponent on one side of pvpPoint, leaving out team names in exceptList.
	/// Less picks the highest point below it and Grater the lowest point above it. With 900, 950
	/// and 1100 around 1000, Less gives 950 and Grater gives 1100.
	/// </summary>
	IEnumerator GetPvPEnemyCor(long pvpPoint, List<string> exceptList, PvPPointTarget target, PvPEnemyCallBack resultCb)
	{
		var query = target == PvPPointTarget.Less ? new ParseQuery<PvPPlayerInfo> ().OrderByDescending ("PvPPoint").WhereLessThan ("PvPPoint", pvpPoint).WhereNotContainedIn<string>("TeamName", exceptList).FirstAsync () 
			: new ParseQuery<PvPPlayerInfo> ().OrderBy ("PvPPoint").WhereGreaterThan ("PvPPoint", pvpPoint).WhereNotContainedIn<string>("TeamName", exceptList).FirstAsync ();
		yield return StartCoroutine(Waiting(query));
		if (IsSuccess (query)) {
			var pvpPlayerInfo = query.Result;

			var val_charStatusJson = pvpPlayerInfo.Get<string> ("CharStatus");
			var val_charStatusDeserialize = JsonReader.Deserialize (val_charStatusJson);
			var val_charStatus = JsonReader.CoerceType<CharStatus> (val_charStatusDeserialize);

			var val_playerInfo = new PlayerInfo {
				_pvpPoint = pvpPlayerInfo.Get<long>("PvPPoint"), 
				_winCnt = pvpPlayerInfo.Get<int>("WinCnt"),
				_loseCnt = pvpPlayerInfo.Get<int>("LoseCnt"), 
				_titleCnt = pvpPlayerInfo.Get<int>("TitleCnt"),
				_totalChangeCnt = pvpPlayerInfo.Get<int>("TotalChangeCnt"),
				_glovesId = pvpPlayerInfo.Get<int>("GlovesId"),
				_helmetId = pvpPlayerInfo.Get<int>("HelmetId"),
				_armorId = pvpPlayerInfo.Get<int>("ArmorId"),
				_bootsId = pvpPlayerInfo.Get<int>("BootsId"),
				_glassesId = pvpPlayerInfo.Get<int>("GlassesId"),
				_heartItemId = pvpPlayerInfo.Get<int>("HeartItemId"),
				_teamName = pvpPlayerInfo.Get<string>("TeamName"),
				_charList = val_charStatus._charList
			};

			resultCb (val_playerInfo);
			PopUpMgr.Instance.ActiveConnectPopUp (false);
		}
		else { 
			// On the first failure, isLoop is set and the search restarts in the opposite
			// direction. A second failure reports null and closes the popup.
			if (isLoop == false) {
				isLoop = true;

				target = target == PvPPointTarget.Less ? PvPPointTarget.Grater : PvPPointTarget.Less;

				StartCoroutine (GetPvPEnemyCor (pvpPoint, exceptList, target, resultCb));
			} else {
				resultCb (null);
				PopUpMgr.Instance.ActiveConnectPopUp (false);
				Debug.Log ("Get PvP Enemy Fail!!");
			}
		}
	}

	public void GetPvPEnemyFirst(long pvpPoint, List<string> exceptList, PvPPointTarget target, PvPEnemyCallBack resultCb)
	{
		isLoop = false;
		PopUpMgr.Instance.ActiveConnectPopUp (true);
		StartCoroutine (GetPvPEnemyFirstCor (pvpPoint, exceptList, target, resultCb));
	}

	/// <summary>
	/// Takes up to 3 players below pvpPoint in descending order and keeps the last one, which is
	/// the farthest of them. With 990, 980, 970 and 900 below 1000, it picks 970. The target
	/// argument only matters for the fallback direction.
	/// </summary>
	IEnumerator GetPvPEnemyFirstCor(long pvpPoint, List<string> exceptList, PvPPointTarget target, PvPEnemyCallBack resultCb)
	{
		int limitCnt = 3;
		var query = new ParseQuery<PvPPlayerInfo> ().OrderByDescending ("PvPPoint").WhereLessThan ("PvPPoint", pvpPoint).WhereNotContainedIn<string>("TeamName", exceptList).Limit(limitCnt).FindAsync ();
		yield return StartCoroutine(Waiting(query));
		if (IsSuccess (query)) {
			var findList = query.Result;
			PvPPlayerInfo pvpPlayerInfo = null;

			// After the loop, pvpPlayerInfo holds the last record returned, or null when the list
			// was empty.
			foreach (var player in findList) {
				pvpPlayerInfo = player;
			}

			if (pvpPlayerInfo != null) {
				var val_charStatusJson = pvpPlayerInfo.Get<string> ("CharStatus");
				var val_charStatusDeserialize = JsonReader.Deserialize (val_charStatusJson);
				var val_charStatus = JsonReader.CoerceType<CharStatus> (val_charStatusDeserialize);

				var val_playerInfo = new PlayerInfo {
					_pvpPoint = pvpPlayerInfo.Get<long>("PvPPoint"), 
					_winCnt = pvpPlayerInfo.Get<int>("WinCnt"),
					_loseCnt = pvpPlayerInfo.Get<int>("LoseCnt"), 
					_titleCnt = pvpPlayerInfo.Get<int>("TitleCnt"),
					_totalChangeCnt = pvpPlayerInfo.Get<int>("TotalChangeCnt"),
					_glovesId = pvpPlayerInfo.Get<int>("GlovesId"),
					_helmetId = pvpPlayerInfo.Get<int>("HelmetId"),
					_armorId = pvpPlayerInfo.Get<int>("ArmorId"),
					_bootsId = pvpPlayerInfo.Get<int>("BootsId"),
					_glassesId = pvpPlayerInfo.Get<int>("GlassesId"),
					_heartItemId = pvpPlayerInfo.Get<int>("HeartItemId"),
					_teamName = pvpPlayerInfo.Get<string>("TeamName"),
					_charList = val_charStatus._charList
				};

				resultCb (val_playerInfo);
				PopUpMgr.Instance.ActiveConnectPopUp (false);
			} else { 
				// With no player below, isLoop is set and GetPvPEnemyCor runs in the flipped
				// direction. Because isLoop is already true, that search does not retry again.
				if (isLoop == false) {
					isLoop = true;

					target = target == PvPPointTarget.Less ? PvPPointTarget.Grater : PvPPointTarget.Less;

					StartCoroutine (GetPvPEnemyCor (pvpPoint, exceptList, target, resultCb));
				} else {
					resultCb (null);
					PopUpMgr.Instance.ActiveConnectPopUp (false);
					Debug.Log ("Get PvP Enemy Fail!!");
				}
			}
		} else {
			// A failed query reports null at once, without trying the other direction.
			resultCb (null);
			PopUpMgr.Instance.ActiveConnectPopUp (false);
		}
	}


	public void IsNewRev(NewVerCallBack resultCb)
	{
		StartCoroutine (IsNewRevCor (resultCb));
	}

	/// <summary>
	/// Fetches the NetworkInfo record with the highest Rev. The callback gets null when the query
	/// fails.
	/// </summary>
	IEnumerator IsNewRevCor(NewVerCallBack resultCb)
	{
		var query = new ParseQuery<NetworkInfo>().OrderByDescending("Rev").FirstAsync();
		yield return StartCoroutine(Waiting(query));

		NetworkInfo networkInfo = null;
		if (IsSuccess (query)) {
			networkInfo = query.Result;
		}

		resultCb (networkInfo);
	}

	public void SetNewRev(int rev, bool isForce)
	{
		StartCoroutine (SetNewRevCor(rev, isForce));
	}

	/// <summary>
	/// Overwrites Rev and IsForce on the highest-Rev NetworkInfo record. A new record is created
	/// only when that lookup fails, so normally there is a single revision record that keeps being
	/// updated.
	/// </summary>
	IEnumerator SetNewRevCor(int rev, bool isForce)
	{
		var query = new ParseQuery<NetworkInfo>().OrderByDescending("Rev").FirstAsync();
		yield return StartCoroutine(Waiting(query));

		NetworkInfo networkInfo = null;
		if (IsSuccess (query)) {
			networkInfo = query.Result;
		} else {
			networkInfo = ParseObject.Create<NetworkInfo> ();
		}

		networkInfo ["Rev"] = rev;
		networkInfo ["IsForce"] = isForce;

		var task = networkInfo.SaveAsync();
		yield return StartCoroutine(Waiting(task));
		if (IsSuccess(task)) {
			Debug.Log ("Rev Save Success");
		}
	}
}
