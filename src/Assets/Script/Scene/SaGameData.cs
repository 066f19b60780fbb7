/*
 * Keeps the player's game-side profile as a lazily created singleton, persisted as one JSON string
 * in PlayerPrefs. It holds the platform account, the heart count and recovery stamp, the daily
 * request, gift and share bookkeeping, and promotion codes. Each platform call (login, friends,
 * game request, invite, share, graph request) first subscribes a handler to a UnityMessenger event
 * and then calls into the account; the handler unsubscribes itself when the result arrives. Login
 * runs in stages: get a platform token, fetch the player's own name and picture if either is
 * missing, then authenticate with the game server. A successful server reply stores the key,
 * fetches friends, reads mail and starts a mail-polling timer, and results reach callers through
 * the public events.
 */
using UnityEngine;
using System;
using Platform;

// 数据存储 接口
public interface SaIJson
{
	/// <summary>
	/// Implementers restore their fields from a JSON object and build one back; SaGameData uses
	/// this pair to load from and save to PlayerPrefs.
	/// </summary>
	void		SetJsonData(LitJson.JsonData data);
	LitJson.JsonData ToJsonData();
}

public class SaGameData : SaIJson
{
	private static SaGameData shareInstance = null;
	public static SaGameData ShareInstance
	{
		get 
		{
			// No instance is created once the application is quitting, so the getter can return
			// null during shutdown; the first creation loads saved state through ReadOnLocal.
			if(shareInstance == null && false == UnityMessenger.applicationIsQuitting)
			{
				shareInstance = new SaGameData();
				shareInstance.ReadOnLocal();
			}
			return shareInstance;
		}
	}

	// 自身账户信息
	public SaAccountFB	account = new SaAccountFB();

	// 登陆状态，发信用
	private bool		bLogin = false;
	public event OnLogoutAccount		eventLogoutAccount = null;
	public event OnLoginAccount			eventLoginAccount = null;

	// 好友信息
	private SaTimer							mailTimer = null;
	public event OnFriendsUpdate		eventFriendsUpdate = null;

	// 账户接口
	private LitJson.JsonData	authToken = null;
	/// <summary>
	/// Set after the first successful server auth sends the login reward mail, and saved through
	/// ToJsonData, so a reloaded profile does not send that mail again.
	/// </summary>
	private bool				loginRewards = false;

	public event OnShare				eventShare	= null;
	public event OnAppInvite			eventAppInvite	= null;
	public event OnGameRequest			eventGameRequest = null;
	public event OnGraphRequest			eventGraphRequest = null;

	// 赠送／领取
	private bool	shareRewards = false;
	/// <summary>
	/// Local timestamps of the last request, gift and share; once Utils.IsPastDays reports a stamp
	/// as past, the matching list or flag is cleared on its next read or load.
	/// </summary>
	private double  reqstamp		= 0;
	private double  givestamp  		= 0;
	private double	sharestamp		= 0;

	private double  heartStamp  	= 0;//体力奖励回复时间戳
	private double  lastSharestamp	= 0;
	/// <summary>
	/// Uids recorded by AddReqs and AddGives; FriendsReq and FriendsGive leave them out until their
	/// stamp has passed.
	/// </summary>
	public string[] reqs			= null;
	public string[] gives			= null;
	public string[] promotions 		= null;

	public int Hearts
	{
		get
		{
			// Hearts are read straight from the PlayerPrefs key keyHearts, defaulting to 25 when
			// it is absent; the setter does not write that key itself but hands the value to
			// UIUserDatasMgr.SetHeart.
			return PlayerPrefs.GetInt("keyHearts", 25);
		}
		set
		{
			UIUserDatasMgr.SetHeart(value, true);
		}
	}
	
	public double HeartStamp
	{
		get
		{
			return heartStamp;
		}
		set
		{
			// Only a real change is stored and pushed on to SaRecovery.Current.TimeStamp, so the
			// recovery component sees the same stamp.
			if(value != heartStamp)
			{
				heartStamp = value;
				SaRecovery.Current.TimeStamp = value;
			}
		}
	}
	
	/// <summary>
	/// These four methods expose hearts and the next recovery stamp as plain get and change calls,
	/// each delegating to Hearts or HeartStamp.
	/// </summary>
	public int GetTimes()
	{
		return Hearts;
	}
	
	public double GetNextTimeStamp()
	{
		return heartStamp;
	}
	
	public void OnTimesChanged(int to)
	{
		Hearts = to;
	}
	
	public void OnNextTimeStampChanged(double to)
	{
		if(heartStamp != to)
		{
			HeartStamp = to;
		}
	}
	public bool ShareRewards
	{
		get
		{
			// The getter has a side effect: once the share stamp is past, it clears the flag and
			// restamps with the current time, so a flag set on an earlier day reads false.
			if(shareRewards)//赠送过 判断 赠送过去 是否1天
			{
				if(Utils.IsPastDays(sharestamp))//赠送 时戳
				{
					shareRewards = false;
					sharestamp = Utils.ConvertToLocalTimestamp(DateTime.Now);
				}
			}
			return shareRewards;
		}
		set
		{
			// Only a false-to-true change stamps the time; setting true again while already true
			// keeps the original stamp.
			if(value != shareRewards)
			{
				shareRewards = value;
				if(shareRewards)
				{
					sharestamp = Utils.ConvertToLocalTimestamp(DateTime.Now);
				}
			}
		}
	}

	// 好友请求里，排除已请求的
	public SaAccount[] FriendsReq
	{
		get
		{
			// An expired request list is dropped first; when the list is null or empty, the
			// account's own friends array is returned rather than a filtered one.
			if(reqs != null && Utils.IsPastDays(reqstamp))
			{
				reqs = null;
			}
			
			if(reqs != null && reqs.Length > 0)
			{
				return account.Excludes(reqs);
			}
			return account.friends;
		}
	}

	// 好友请求里，排除已赠送的
	public SaAccount[] FriendsGive
	{
		get
		{
			if(gives != null && Utils.IsPastDays(givestamp)){
				gives = null;
			}
			
			if(gives != null && gives.Length > 0)
			{
				return account.Excludes(gives);
			}
			return account.friends;
		}
	}
	
	// 优惠券
	public bool ContainPromotionCode(string code)
	{
		return Utils.ArrayContains(promotions, code);
	}

	public void AddPromotionCode(string code)
	{
				// Codes already present are skipped, so each code is stored once.
				if(!ContainPromotionCode(code))
				{
					Utils.ArrayAdd(ref promotions, code);
				}
	}
	
	// 赠送，领取
	public void AddReqs(string[] uids)
	{
		// The stamp is refreshed on every call, so the whole merged list expires together,
		// measured from the latest addition; when the list was null, the passed array itself
		// becomes the list.
		reqstamp = Utils.ConvertToLocalTimestamp(DateTime.Now);
		if(reqs != null)
		{
			reqs = Utils.MergeArray(reqs, reqs.Length, uids, uids.Length);
		}
		else
		{
			reqs = uids;
		}
	}
	
	public void AddGives(string[] uids)
	{
		givestamp = Utils.ConvertToLocalTimestamp(DateTime.Now);
		if(gives != null)
		{
			gives = Utils.MergeArray(gives, gives.Length, uids, uids.Length);
		}
		else
		{
			gives = uids;
		}
	}

	// 数据
	public void		ReadOnLocal()
	{
		// The account is loaded first; a missing or empty SaGameData string, or one that does not
		// parse to a JSON object, leaves the field defaults in place.
		account.ReadOnLocal();

		string data = PlayerPrefs.GetString("SaGameData");
		if(data != null && data.Length > 0)
		{
			LitJson.JsonData json = LitJson.JsonMapper.ToObject(data);
			if( json != null && json.IsObject )
			{
				SetJsonData(json);
			}
		}
	}

	public void		SaveOnLocal()
	{
		account.SaveOnLocal();

		LitJson.JsonData data = ToJsonData();
		PlayerPrefs.SetString("SaGameData", data.ToJson());
		PlayerPrefs.Save();
	}

	// 账户接口
	public bool IsAuth()
	{
		// Authenticated means the game server has issued a key; IsLogin also asks the platform
		// account whether its session is live.
		return (null != account.key);
	}

	public bool IsLogin()
	{
		if(account.key != null)
		{
			return account.IsLogin();
		}
		return false;
	}

	public void Login()
	{
		// bLogin blocks a second Login while one is in flight; OnAuth, a failed OnLogin and a
		// failed me lookup reset it.
		if(bLogin)
		{
			return;
		}
		bLogin = true;

		// An existing platform session skips the platform login, and its stored token JSON goes
		// straight to Auth.
		if(account.IsLogin())
		{
			string token = account.GetToken();
			LitJson.JsonData data = LitJson.JsonMapper.ToObject(token);
			Auth(data);
		}
		else
		{
			//平台接口返回
			UnityMessenger.eventPlatformLogin += OnLogin;
			account.Login();
		}
	}

	public void Logout()
	{
		// The mail polling timer is stopped before the account logs out, so no further mail reads
		// are scheduled.
		if(mailTimer != null)
		{
			mailTimer.Invalid();
			mailTimer = null;	
		}

		account.Logout();

		if(eventLogoutAccount != null)
		{
			eventLogoutAccount();
		}
	}

	public void UpdateMe()
	{
		UnityMessenger.eventPlatformGraphRequest += OnGraphRequest;
		account.GetMe();
	}

	// 获取好友
	public bool IsFriendExpired()
	{
		// Friends count as stale when none are cached or the cache is at least 3*24*3600 = 259200
		// seconds old, compared in Unix seconds against the stamp OnFriends stores.
		if(account.friends == null || account.friends.Length == 0)
		{
			return true;
		}

		double ts = Utils.ConvertToUnixTimestamp(DateTime.Now);
		if(ts - account.timestamp >= 3*24*3600)
		{
			return true;
		}
		return false;
	}

	public void UpdateFriends()
	{
		// Fetches only when no friends are cached; a non-empty list is not refreshed here, even
		// when IsFriendExpired returns true.
		if(account.friends == null || account.friends.Length == 0)
		{
			UnityMessenger.eventPlatformFriends += OnFriends;
			account.FetchFriends();
		}
	}

	public void SendRequest(string title, string message, SaAccount[] users, SaGameRequestFilter filter = SaGameRequestFilter.SaGameRequestFilterNone)
	{
		UnityMessenger.eventPlatformGameRequest += OnGameRequest;

		string to = null;
		// Recipients are sent as a JSON array string of platform uids, so two users give a
		// two-element array; with no users, to stays null.
		if(users != null && users.Length > 0)
		{
			LitJson.JsonData data = new LitJson.JsonData();
			for(int i = 0; i < users.Length; ++i)
			{
				data.Add(users[i].PlatformUid);
			}
			to = data.ToJson();
		}
		account.SendRequest(title, message, to, filter);
	}

	public void Invite(string appLink, string imageURL)
	{
		UnityMessenger.eventPlatformAppInvite += OnAppInvite;
		account.Invite(appLink, imageURL);
	}

	public void Share(string quote, string link)
	{
		UnityMessenger.eventPlatformShare += OnShare;
		account.Share(quote, link);
	}

	// 请求自定义
	public void GraphRequest(string path, string param)
	{
		UnityMessenger.eventPlatformGraphRequest += OnGraphRequest;
		account.GraphRequest(path, param);
	}

	// 账户
	private void Auth(LitJson.JsonData token)
	{
		// The progress indicator is dismissed in OnAuth, or in OnGraphRequest once the me lookup
		// returns.
		DDJni.ShowProgress("Logging...");

		// 没有拿到me的信息，暂时存储token
		if(authToken == null && (account.name == null || account.picture == null))
		{
			// On the first pass without a name or picture, the token is held and me is fetched;
			// OnGraphRequest then calls Auth again with it, and because authToken is still set,
			// this branch is skipped on that second call.
			authToken = token;
			UpdateMe();
			return ;
		}

		SaIServer.Current.eventAuthFacebook += OnAuth;

		string uid 		= JsonHelper.GetString(token, "userID");
		string fbToken 	= JsonHelper.GetString(token, "tokenString");

		// The raw platform userID is sent to the server, while the account keeps its FormatUid
		// form.
		account.uid = account.FormatUid(uid);
		SaIServer.Current.AuthFacebook(uid, fbToken);	
	}

	private void OnLogin(string token)
	{
		UnityMessenger.eventPlatformLogin -= OnLogin;

		LitJson.JsonData data = LitJson.JsonMapper.ToObject(token);
		// A result lacking either userID or tokenString ends the attempt and reports false.
		if( JsonHelper.ContainsKey(data, "userID") && JsonHelper.ContainsKey(data, "tokenString") )
		{
			Auth(data);
		}
		else
		{
			bLogin = false;
			if(eventLoginAccount != null)
			{
				eventLoginAccount(false);
			}
		}
	}

	private void OnAuth(LitJson.JsonData result, string error, LitJson.JsonData postData)
	{
		SaIServer.Current.eventAuthFacebook -= OnAuth;

		// Cleared before the result is checked, so a new Login may start whether this attempt
		// succeeded or failed.
		bLogin = false;

		DDJni.DismissProgress();

		// Success needs no error, a non-null result and a key in the reply; anything else falls
		// through to the false login event.
		if(result != null && error == null)
		{
			string key = JsonHelper.GetString(result, "key", null);
			if(key != null)
			{
				account.key = key;
				account.SaveOnLocal();

				// 自动请求
				UpdateFriends();

				// The flag is set in memory here and only reaches PlayerPrefs when SaveOnLocal of
				// this object runs later.
				if(loginRewards == false)
				{
					loginRewards = true;
					SaMailData.ShareInstance.SendMailRewardLogin();
				}

				SaMailData.ShareInstance.ReadMail();
				// Any earlier timer is invalidated before a new 5*60 = 300 second timer replaces
				// it, so repeated logins do not leave old timers polling.
				if(mailTimer != null)
				{
					mailTimer.Invalid();
				}
				mailTimer = new SaTimer(5 * 60, OnReadMailTime, true);
				SaTimerMgr.Current.AddTimer(mailTimer);

				// 请求服务器
				if(eventLoginAccount != null)
				{
					eventLoginAccount(true);
				}

				return;
			}
		}

		if(eventLoginAccount != null)
		{
			eventLoginAccount(false);
		}
	}

	private void OnFriends(string friends)
	{
		UnityMessenger.eventPlatformFriends -= OnFriends;

		LitJson.JsonData data = LitJson.JsonMapper.ToObject(friends);

		// Only a non-empty JSON array replaces the cached friends; an empty array or a non-array
		// keeps the old list and raises no event.
		if(data != null && data.IsArray)
		{
			if(data.Count > 0)
			{
				account.friends = new SaAccount[data.Count];
				for(int i = 0; i < data.Count; ++i)
				{
					LitJson.JsonData item = data[i];

					SaAccount friend = new SaAccount();
					friend.uid		= account.FormatUid(JsonHelper.GetString(item, "id"));
					friend.name		= JsonHelper.GetString(item, "name", null);
					
					// Each entry is read with picture URL nested as picture.data.url, and its id
					// is passed through FormatUid like the player's own uid.
					LitJson.JsonData picture = item["picture"]["data"];
					friend.picture = JsonHelper.GetString(picture, "url", null);
					
					account.friends[i] = friend;
				}

				account.timestamp = Utils.ConvertToUnixTimestamp(DateTime.Now);
				account.SaveOnLocal();

				if(eventFriendsUpdate != null)
				{
					eventFriendsUpdate(account);
				}

			}
		}
	}

	private void OnGameRequest(string result)
	{
		UnityMessenger.eventPlatformGameRequest -= OnGameRequest;

		// The reply is parsed only when someone listens: err yields null, a non-empty to array
		// yields the formatted uids, and anything else also yields null.
		if(eventGameRequest != null)
		{
			LitJson.JsonData data = LitJson.JsonMapper.ToObject(result);
			if(JsonHelper.ContainsKey(data, "err"))
			{
				eventGameRequest(null);
			}
			else 
			{
				if(JsonHelper.ContainsKey(data, "to"))
				{
					LitJson.JsonData to = data["to"];
					if(to.IsArray && to.Count > 0)
					{
						string[] uids = new string[to.Count];
						for(int t = 0; t < to.Count; ++t)
						{
							uids[t] = account.FormatUid((string)to[t]);
						}
						
						eventGameRequest(uids);
						return;
					}
				}

				eventGameRequest(null);
			}
		}
	}

	private void OnAppInvite(string result)
	{
		UnityMessenger.eventPlatformAppInvite -= OnAppInvite;

		LitJson.JsonData data = LitJson.JsonMapper.ToObject(result);
		// didComplete equal to 1 counts as a completed invite and is also reported to
		// DGSta.OnFBInvites; any other value, or a missing key, reports false.
		if(JsonHelper.ContainsKey(data, "didComplete"))
		{
			int complete = JsonHelper.GetInt(data, "didComplete");
			if(complete == 1)
			{
				DGSta.OnFBInvites();
			}

			if(eventAppInvite != null)
			{
				eventAppInvite(1 == complete);
			}
		}
		else 
		{
			if(eventAppInvite != null)
			{
				eventAppInvite(false);
			}
		}
	}
	
	private void OnShare(string result)
	{
		UnityMessenger.eventPlatformShare -= OnShare;
		
		// lastSharestamp is updated only on success and only when eventShare has a listener, since
		// parsing happens inside that check.
		if(eventShare != null)
		{
			LitJson.JsonData data = LitJson.JsonMapper.ToObject(result);
			if(JsonHelper.ContainsKey(data, "err"))
			{
				eventShare(false);
			}
			else 
			{
				lastSharestamp = Utils.ConvertToLocalTimestamp(DateTime.Now);
				eventShare(true);
			}
		}
	}

	// 请求回调
	private void OnGraphRequest(string result)
	{
		// This handler serves both UpdateMe and GraphRequest: the me path is handled for the login
		// flow, and every result is then passed on to eventGraphRequest.
		UnityMessenger.eventPlatformGraphRequest -= OnGraphRequest;

		LitJson.JsonData data = LitJson.JsonMapper.ToObject(result);
		string path = JsonHelper.GetString(data, "path");

		if("me" == path)
		{
			DDJni.DismissProgress();

			bool bOk = JsonHelper.ContainsKey(data, "result");
			if(bOk)
			{
				LitJson.JsonData me = data["result"];

				account.name	= JsonHelper.GetString(me, "name");
				
				LitJson.JsonData picture = me["picture"]["data"];
				account.picture = JsonHelper.GetString(picture, "url");

				account.SaveOnLocal();
			}

			// A held token means a login was waiting on this lookup: success resumes Auth, failure
			// ends the attempt with a false login event, and the token is cleared either way.
			if(authToken != null)
			{
				if(bOk)
				{
					Auth(authToken);
				}
				else 
				{
					bLogin = false;
					if(eventLoginAccount != null)
					{
						eventLoginAccount(false);
					}
				}
				authToken = null;
			}
		}

		if(eventGraphRequest != null)
		{
			eventGraphRequest(data);
		}
	}
	
	// 邮件定时器

	private void OnReadMailTime(SaTimer timer)
	{
		SaMail[] mails = SaMailData.ShareInstance.Mails;
		// The timer reads mail only when none are held or fewer than 20 are, so a mailbox of 20 or
		// more is not refreshed by polling.
		if(mails == null || mails.Length < 20) 
		{
			SaMailData.ShareInstance.ReadMail();
		}
	}

	// json 数据
	public void SetJsonData(LitJson.JsonData data)
	{
		loginRewards		= JsonHelper.GetBool(data, "loginRewards");
		reqstamp			= JsonHelper.GetDouble(data, "reqstamp");
		givestamp			= JsonHelper.GetDouble(data, "givestamp");
		sharestamp			= JsonHelper.GetDouble(data, "sharestamp");
		heartStamp			= JsonHelper.GetDouble(data, "heartStamp");
		lastSharestamp		= JsonHelper.GetDouble(data, "lastSharestamp");

		// Flags and lists whose stamp is already past are reset instead of loaded, so an earlier
		// day's share flag or request list is dropped at load time.
		if(Utils.IsPastDays(sharestamp))
		{
			shareRewards = false;
		}
		else
		{
			shareRewards	= JsonHelper.GetBool(data, "shareRewards");
		}

		if(Utils.IsPastDays(reqstamp))
		{
			reqs = null;
		}
		else if(JsonHelper.ContainsKey(data, "reqs"))
		{
			LitJson.JsonData temp = data["reqs"];
			// An empty array leaves the current list untouched, since only a non-empty array
			// replaces it.
			if(temp.IsArray && temp.Count > 0)
			{
				reqs = new string[temp.Count];
				for(int i = 0; i < reqs.Length; ++i)
				{
					reqs[i] = (string)temp[i];
				}
			}
		}

		if(Utils.IsPastDays(givestamp))
		{
			gives = null;
		}
		else if(JsonHelper.ContainsKey(data, "gives"))
		{
			LitJson.JsonData temp = data["gives"];
			if(temp.IsArray && temp.Count > 0)
			{
				gives = new string[temp.Count];
				for(int i = 0; i < gives.Length; ++i)
				{
					gives[i] = (string)temp[i];
				}
			}
		}

		// Promotion codes carry no stamp and are kept across days.
		if(JsonHelper.ContainsKey(data, "promotions"))
		{
			LitJson.JsonData temp = data["promotions"];
			if(temp.IsArray && temp.Count > 0)
			{
				promotions = new string[temp.Count];
				for(int i = 0; i < promotions.Length; ++i)
				{
					promotions[i] = (string)temp[i];
				}
			}
		}
	}
	
	public LitJson.JsonData ToJsonData()
	{
		LitJson.JsonData data = new LitJson.JsonData();
		data["loginRewards"] = loginRewards;

		data["reqstamp"]		= reqstamp;
		data["givestamp"]		= givestamp;
		data["sharestamp"]		= sharestamp;
		data["shareRewards"]	= shareRewards;

		data["heartStamp"]		= heartStamp;
		data["lastSharestamp"]	= lastSharestamp;

		// Each list is written only when non-empty, which matches SetJsonData skipping absent
		// keys.
		if(reqs != null && reqs.Length > 0)
		{
			LitJson.JsonData temp = new LitJson.JsonData();
			for(int i = 0; i < reqs.Length; ++i)
			{
				temp.Add(reqs[i]);
			}
			data["reqs"] = temp;
		}

		if(gives != null && gives.Length > 0)
		{
			LitJson.JsonData temp = new LitJson.JsonData();
			for(int i = 0; i < gives.Length; ++i)
			{
				temp.Add(gives[i]);
			}
			data["gives"] = temp;
		}

		if(promotions != null && promotions.Length > 0)
		{
			LitJson.JsonData temp = new LitJson.JsonData();
			for(int i = 0; i < promotions.Length; ++i)
			{
				temp.Add(promotions[i]);
			}
			data["promotions"] = temp;
		}

		return data;
	}
}
