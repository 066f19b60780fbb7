/*
 * Forwards the game's social calls to static methods of one Java class through Unity's JNI
 * helpers. Every method opens a new AndroidJavaClass for javaClassPath, calls one static Java
 * method by its exact name with the arguments unchanged, and disposes the handle when its using
 * block ends, so no handle is kept between calls. Methods that return a value read it through
 * CallStatic<T>, where T sets the Java return type in the JNI signature.
 */
using UnityEngine;

public class DGFacebook_Android
{
	/// <summary>
	/// Fully qualified Java class name; every method resolves it again on each call, so it must
	/// match a class present in the Android build.
	/// </summary>
	private const string javaClassPath = "com.cocos2d.fendetec.template.UnityFB";

	public static bool IsLogin()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("isLogin");
		}
	}

	public static string GetToken() 
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<string>("getToken");
		}
	}

	public static string GetPromotionCodes()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<string>("getPromotionCodes");
		}
	}

	public static void Login(string permissions)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("login", permissions);
		}
	}

	public static void Logout()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("logout");
		}
	}

	public static void GraphRequest(string path, string param)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("graphRequest", path, param);
		}
	}

	public static void FetchFriends(int limits, string param)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			// limits goes as a Java int and param as a Java String, so the Java fetchFriends must
			// take (int, String) in that order.
			jc.CallStatic("fetchFriends", limits, param);
		}
	}

	public static void SendRequest(string title, string message, string recipients, int filter)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("sendRequest", title, message, recipients, filter);
		}
	}

	public static void Invite(string appLink, string imageURL, string promotionCode, string promotionText)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("invite", appLink, imageURL, promotionCode, promotionText);
		}
	}

	public static void Share(string quote, string link)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("share", quote, link);
		}
	}
}
