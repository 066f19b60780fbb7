using UnityEngine;

/// <summary>
/// Static facade: every member forwards straight to DGFacebook_Android with no platform check of
/// its own, so each call goes to the Java bridge.
/// </summary>
public class DGFacebook {

	/// <summary>
	/// Determines whether this device is login .
	/// 是否已登入
	/// </summary>
	/// <returns><c>true</c> if this instance is login; otherwise, <c>false</c>.</returns>
	public static bool IsLogin() {
		// Nothing is cached here; each query goes back to the Java side, so the result can differ
		// between calls.
		return DGFacebook_Android.IsLogin();
	}

	/// <summary>
	/// Gets the token.
	/// 获取token
	/// </summary>
	/// <returns>The token.</returns>
	public static string GetToken() {
		return DGFacebook_Android.GetToken();
	}

	/// <returns>The promotion codes.</returns>
	public static string GetPromotionCodes() {
		return DGFacebook_Android.GetPromotionCodes();
	}

	/// <summary>
	/// Login the specified permissions.
	/// </summary>
	/// <param name="permissions">Permissions.</param>
	public static void Login(string permissions) {
		DGFacebook_Android.Login(permissions);
	}

	/// <summary>
	/// Logout this FB instance.
	/// </summary>
	public static void Logout() {
		DGFacebook_Android.Logout();
	}

	/// <summary>
	/// Graph request.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="param">Parameters.</param>
	public static void GraphRequest(string path, string param) {
		DGFacebook_Android.GraphRequest (path, param);
	}

	/// <summary>
	/// Fetches friends.
	/// </summary>
	/// <param name="limits">Limits.</param>
	/// <param name="param">Parameters.</param>
	public static void FetchFriends(int limits, string param) {
		// limits crosses as a Java int and param is passed through untouched.
		DGFacebook_Android.FetchFriends (limits, param);
	}

	/// <summary>
	/// Sends app request.
	/// </summary>
	/// <param name="title">>. 官方参数title</param>
	/// <param name="message">>. 消息</param>
	/// <param name="recipients">Recipients.  接收人id 以，连接</param>
	/// <param name="filter"> filter string参看=> https://developers.facebook.com/docs/graph-api/reference/app-requests/#Creating</param>
	public static void SendRequest(string title, string message, string recipients, int filter) {
		// recipients stays one comma-joined string; no splitting or checking happens on this side.
		DGFacebook_Android.SendRequest (title, message, recipients, filter);
	}

	/// <summary>
	/// 邀请
	/// </summary>
	/// <param name="appLink">.required , The URI of the App Store or Google Play </param>
	/// <param name="imageURL">Image UR.  Image to be displayed in the dialog. This must be an absolute URI. The minimum size of this image is 1024 x 1024.</param>
	/// <param name="promotionCode"> required when promotionText is set.
	/// </param>
	/// <param name="promotionText"> promotionText is optional and to be used when promotionCode is also set </param>
	public static void Invite(string appLink, string imageURL, string promotionCode, string promotionText) {
		// The promotionCode and promotionText pairing described above is not enforced here; all
		// four strings are forwarded as given.
		DGFacebook_Android.Invite (appLink, imageURL, promotionCode, promotionText);
	}

	/// <summary>
	/// Share the specified quote and link.
	/// 分享
	/// </summary>
	/// <param name="quote">Quote.</param>
	/// <param name="link">Link.</param>
	public static void Share(string quote, string link) {
		DGFacebook_Android.Share (quote, link);
	}
}
