/*
 * Holds a signed-in player's account: uid, name, picture, session key, timestamp and friend list.
 * It saves all of these as one JSON string in PlayerPrefs under "SaAccount". The uid carries its
 * platform as an '@' suffix, which PlatformId and PlatformUid split apart. SaIPlatformAcc is the
 * platform login contract, and SaAccountFB implements it by forwarding calls to the DGFacebook
 * bridge and tagging ids with "@facebook". ReadOnLocal restores what SaveOnLocal wrote, and Logout
 * clears the session and saves at once.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public interface SaIPlatformAcc
{
	string PlatformId
	{
		get;
	}
	string FormatUid(string userId);
	bool IsLogin();
	string GetPromotionCodes();
	void Login();
	void Logout();

	void GetMe();
	void FetchFriends();
	void Invite(string appLink, string imageURL);
	void Share(string quote, string link);
}

public class SaAccount : SaIJson
{
	public string key;
	public string uid;
	public string name;
	public string picture;
	public double timestamp;
	public SaAccount[] friends;

	public SaAccount()
	{
	}

	/// <summary>
	/// Walks uids in the given order and, for each one, every friend with that uid. A uid repeated
	/// in uids yields its friend twice, and unknown uids are skipped. Returns null, not an empty
	/// array, when uids is null or empty or no friend list is loaded.
	/// </summary>
	public SaAccount[] Includes(string[] uids)
	{
		if (uids != null && uids.Length > 0 && friends != null)
		{
			List<SaAccount> acc = new List<SaAccount>();
			for (int i = 0; i < uids.Length; ++i)
			{
				for (int k = 0; k < friends.Length; ++k)
				{
					if (friends[k].uid == uids[i])
					{
						acc.Add(friends[k]);
					}
				}
			}
			return acc.ToArray();
        }
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Keeps the friend list order and drops each friend whose uid appears in uids. With null or
	/// empty uids, or no friends, it returns the friends array itself (possibly null) rather than a
	/// new one.
	/// </summary>
	public SaAccount[] Excludes(string[] uids)
	{
		if (uids != null && uids.Length > 0 && friends != null)
		{
			List<SaAccount> acc = new List<SaAccount>();
			for (int i = 0; i < friends.Length; ++i)
			{
				var friend = friends[i];

				var valid = false;
				for (int k = 0; k < uids.Length; ++k)
				{
					if (friend.uid == uids[k])
					{
						valid = true;
						break;
					}
				}

				if (!valid)
				{
					acc.Add(friend);
				}
			}
			return acc.ToArray();
		}
		else
		{
			return friends;
		}
	}

	/// <summary>
	/// Writes only uid, name and picture. SaveOnLocal adds key, timestamp and friends on top, so
	/// stored friend entries carry just these three fields.
	/// </summary>
	public JsonData ToJsonData()
	{
		JsonData data = new JsonData();
		data["uid"] = this.uid;
		data["name"] = this.name;
		data["picture"] = this.picture;
		return data;
	}

	public void SetJsonData(JsonData data)
	{
		uid = JsonHelper.GetString(data, "uid", null);
		name = JsonHelper.GetString(data, "name", null);
		picture = JsonHelper.GetString(data, "picture", null);
	}

	/// <summary>
	/// Reads the same three fields as SetJsonData into a fresh account; ReadOnLocal uses it for
	/// each stored friend.
	/// </summary>
	public static SaAccount Build(JsonData data)
	{
		SaAccount acc = new SaAccount();
		acc.uid = JsonHelper.GetString(data, "uid", null);
		acc.name = JsonHelper.GetString(data, "name", null);
		acc.picture = JsonHelper.GetString(data, "picture", null);
		return acc;
	}

	/// <summary>
	/// Appends the suffix taken from this account's own uid: with uid "7@facebook", FormatUid("9")
	/// gives "9@facebook". When uid has no suffix, PlatformId is null, string.Format prints it as
	/// empty, and the id comes back unchanged.
	/// </summary>
	public string FormatUid(string userId)
	{
		return string.Format("{0}{1}", userId, this.PlatformId);
	}

	public string PlatformId
	{
		get
		{
			if (uid != null)
			{
				int l = uid.LastIndexOf('@');
				if (l > 0)
				{
					return uid.Substring(l);
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Returns the part before the last '@', so "12@facebook" gives "12". It is null under the same
	/// conditions as PlatformId.
	/// </summary>
	public string PlatformUid
	{
		get
		{
			if (uid != null)
			{
				int l = uid.LastIndexOf('@');
				if (l > 0)
				{
					return uid.Substring(0, l);
				}
			}
			return null;
		}
    }

	/// <summary>
	/// Acts only while a session key is held. The cleared state is written to PlayerPrefs straight
	/// away, so the next ReadOnLocal finds no key.
	/// </summary>
	public void Logout()
	{
		if (key != null)
		{
			key = null;
			friends = null;
			this.SaveOnLocal();
        }
    }

	/// <summary>
	/// Missing fields come back null, and timestamp comes back 0. Friends are replaced only when a
	/// non-empty array is stored; otherwise the current list is left as it is.
	/// </summary>
	public void ReadOnLocal()
	{
		string str = PlayerPrefs.GetString("SaAccount");
		if (str != null && str.Length > 0)
		{
			var data = JsonMapper.ToObject(str);
			uid = JsonHelper.GetString(data, "uid", null);
			name = JsonHelper.GetString(data, "name", null);
			picture = JsonHelper.GetString(data, "picture", null);
			key = JsonHelper.GetString(data, "key", null);
			timestamp = JsonHelper.GetDouble(data, "timestamp", 0L);

			if (JsonHelper.ContainsKey(data, "friends"))
			{
				JsonData friendsData = data["friends"];
				if (friendsData.IsArray && friendsData.Count > 0)
				{
					friends = new SaAccount[friendsData.Count];
					for (int i = 0; i < friendsData.Count; ++i)
					{
						SaAccount friend = SaAccount.Build(friendsData[i]);
						friends[i] = friend;
                    }
                }
            }
		}
	}

	public void SaveOnLocal()
	{
		JsonData data = this.ToJsonData();
		data["key"] = key;
		data["timestamp"] = timestamp;
		// A null or empty list writes no "friends" key, which ReadOnLocal then treats as nothing
		// to load.
		if (friends != null && friends.Length > 0)
		{
			JsonData friendsData = new JsonData();
			for (int i = 0; i < friends.Length; ++i)
			{
				SaAccount friend = friends[i];
				friendsData.Add(friend.ToJsonData());
			}
			data["friends"] = friendsData;
		}
		PlayerPrefs.SetString("SaAccount", data.ToJson());
	}
}

public class SaAccountFB : SaAccount, SaIPlatformAcc
{
	public SaAccountFB()
	{
	}

	/// <summary>
	/// Hides the base property rather than overriding it, so code holding an SaAccount reference
	/// still gets the suffix derived from uid.
	/// </summary>
	public string PlatformId
	{
		get
		{
			return "@facebook";
		}
	}

	public string FormatUid(string userId)
	{
		return string.Format("{0}{1}", userId, this.PlatformId);
	}

	public bool IsLogin()
	{
		return DGFacebook.IsLogin();
	}

	public string GetToken()
	{
       	return DGFacebook.GetToken();
	}

	public string GetPromotionCodes()
	{
		return DGFacebook.GetPromotionCodes();
	}

	public void Login()
	{
        // The permissions reach the bridge as a JSON array of strings.
        var permiss = new JsonData();
        permiss.Add("public_profile");
        permiss.Add("email");
        permiss.Add("user_friends");
        DGFacebook.Login(permiss.ToJson());
	}

	/// <summary>
	/// Declared with new, so the platform logout runs only when called through SaAccountFB or the
	/// interface; an SaAccount reference reaches base.Logout alone. The local session is cleared
	/// before the bridge is told.
	/// </summary>
	public new void Logout()
	{
		base.Logout();
		DGFacebook.Logout();
    }

	public void GetMe()
	{
		var param = new LitJson.JsonData();
		param["fields"] = "id,name,picture";
        this.GraphRequest("me", param.ToJson());
	}

	public void FetchFriends()
	{
        var param = new LitJson.JsonData();
        param["fields"] = "id,name,picture";
		DGFacebook.FetchFriends(0, param.ToJson());
    }

	public void SendRequest(string title, string message, string recipients, SaGameRequestFilter filter)
	{
		DGFacebook.SendRequest(title, message, recipients, (int)filter);
	}

	public void Invite(string appLink, string imageURL)
	{
		// The promotion code is "invite " followed by the app version from DGSta, and the invite
		// text promises 500 coins.
		string promotionCode = string.Format("invite {0}", DGSta.GetStaAppVersion());
		DGFacebook.Invite(appLink, imageURL, promotionCode, string.Format("Now play the game you can get {0} free gold coins", 500));
	}

	public void Share(string quote, string link)
	{
		DGFacebook.Share(quote, link);
	}

	public void GraphRequest(string path, string param)
	{
		DGFacebook.GraphRequest(path, param);
    }
}
