using LitJson;

// Events of SaGameData (account and Facebook) and SaIServer, kinds of mail

public delegate void OnLoginAccount(bool success);
public delegate void OnLogoutAccount();
public delegate void OnFriendsUpdate(SaAccount account);
public delegate void OnShare(bool success);
public delegate void OnAppInvite(bool success);
// Facebook ids of the friends a game request went to, or null
public delegate void OnGameRequest(string[] uids);
public delegate void OnGraphRequest(JsonData data);

// The server no longer knows the login key
public delegate void OnKeyInvalid();
// result is null and error set when the request failed
public delegate void OnServerResponse(JsonData result, string error, JsonData postData);

// Which friends a Facebook game request may go to
public enum SaGameRequestFilter
{
    SaGameRequestFilterNone = 0
}

// Stored and sent as int
public enum SaMailType
{
    SaMailTypeDef = 0,
    SaMailTypeHeartReq = 1,
    SaMailTypeHeartGive = 2,
    SaMailTypeSystem = 3
}

public enum SaMailSystemType
{
    SaMailSystemTypeLogin = 0,
    SaMailSystemTypeRewardLogin = 1,
    SaMailSystemTypeRewardShare = 2,
    SaMailSystemTypeRewardInvited = 3
}

public enum SaMailAttachmentType
{
    SaMailAttachmentTypeHeart = 0,
    SaMailAttachmentTypeCoin = 1
}
