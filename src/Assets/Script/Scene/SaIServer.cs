/*
 * Sends JSON POST requests to the game server from a scene MonoBehaviour and reports each reply
 * through a matching event. Each public call starts a coroutine that builds the body, waits on a
 * WWW request, then hands the result to OnResponse. Mail calls first add the player's uid and key
 * through SetPostData. The static Current is set in Awake and cleared, together with all
 * subscribers, in OnDestroy, so callers can reach it only while the object lives.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class SaIServer : MonoBehaviour 
{
	private	static SaIServer current = null;
	/// <summary>
	/// The base URL comes from the GAME_SERVER_URL environment variable when it is set, otherwise
	/// from the built-in default; each request path is appended to it.
	/// </summary>
	private static readonly string host = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://game-server.example";
	public static SaIServer Current
	{
		get
		{
			return current;
		}
	}

	// 错误
	public event OnKeyInvalid			eventKeyInvalid         = null;
	// 账户接口
	public event OnServerResponse		eventAuthFacebook 		= null;
	// 邮件
	public event OnServerResponse		eventMail 				= null;
	public event OnServerResponse		eventSendMail 			= null;		
	public event OnServerResponse		eventDeleteMail 		= null;

	// 切场景释放
	private void Awake()
	{
		current = this;
	}

	private void OnDestroy()
	{
		current = null;
		
		// Subscribers are dropped on destroy, so one-shot handlers such as SaGameData's OnAuth are
		// discarded if the object goes away mid-request.
		eventKeyInvalid 	= null;
		
		eventAuthFacebook 	= null;
		
		eventMail = null;
		eventSendMail = null;
		eventDeleteMail = null;
	}

	// 统一处理回应
	private void OnResponse(WWW www, LitJson.JsonData postData, OnServerResponse events)
	{
		// A request fails on a transport error or an err string in the JSON body; listeners get
		// (data, null) on success or (null, error) otherwise, and the posted data is passed back
		// in both cases.
		string error = www.error;
		if(null == error)
		{
			LitJson.JsonData data = LitJson.JsonMapper.ToObject(www.text);
			if(data != null)
			{
				error = JsonHelper.GetString(data, "err");
				if(null == error)
				{
					if(events != null)
					{
						events(data, null, postData);
					}
					return ;
				}
			}
		}

		if(events != null)
		{
			events(null, error, postData);
		}
		// A "key invalid" error also logs the player out and raises eventKeyInvalid, after the
		// request's own event has fired.
		if(error == "key invalid")
		{
			SaGameData.ShareInstance.Logout();
			if(eventKeyInvalid != null)
			{
				eventKeyInvalid();
			}
		}
	}

	// 账户接口
	private IEnumerator _AuthFacebook(string uid, string token)
	{
		string url = string.Format("{0}{1}", host, "/_auth/facebook");
		LitJson.JsonData data = new LitJson.JsonData();
		data["uid"]		= uid;
		data["token"]	= token;

		string postData = data.ToJson();
		
		WWW www = new WWW(url, System.Text.Encoding.UTF8.GetBytes(postData));

		yield return www;

		OnResponse(www, data, eventAuthFacebook);
	}

	public void AuthFacebook(string uid, string token)
	{
		StartCoroutine(_AuthFacebook(uid, token));
	}

	// 设置发送的内容
	private LitJson.JsonData SetPostData(LitJson.JsonData data = null)
	{
		// The uid and _key fields are written into the caller's object, overwriting keys of the
		// same name, so passed-in data is changed in place.
		SaAccount me = SaGameData.ShareInstance.account;
		if(data == null)
		{
			data = new LitJson.JsonData();
		}
		data["uid"]		= me.uid;
		data["_key"]	= me.key;
		
		return data;
	}

	// 邮件
	private IEnumerator _ReadMail()
	{
		string url = string.Format("{0}{1}", host, "/user/mail");
		LitJson.JsonData post = SetPostData();

		string postData = post.ToJson();

		WWW www = new WWW(url, Encoding.UTF8.GetBytes(postData));
		yield return www;

		OnResponse(www, post, eventMail);
	}
	public void ReadMail()
	{
		StartCoroutine(_ReadMail());
	}

	// 发送邮件
	private IEnumerator _SendMail(LitJson.JsonData data)
	{
		string url = string.Format("{0}{1}", host, "/user/send_mail");
		data = SetPostData(data);

		string postData = data.ToJson();

		WWW www = new WWW(url, Encoding.UTF8.GetBytes(postData));
		yield return www;

		OnResponse(www, data, eventSendMail);
	}

	public void SendMail(LitJson.JsonData data)
	{
		StartCoroutine(_SendMail(data));
	}

	// 删除邮件
	private IEnumerator _DeleteMail(LitJson.JsonData data)
	{
		string url = string.Format("{0}{1}", host, "/user/del_mail");
		data = SetPostData(data);
		
		string postData = data.ToJson();
		
		WWW www = new WWW(url, Encoding.UTF8.GetBytes(postData));
		yield return www;
		
		OnResponse(www, data, eventDeleteMail);

	}
	
	public void DeleteMail(LitJson.JsonData data)
	{
		StartCoroutine(_DeleteMail(data));
	}
}
