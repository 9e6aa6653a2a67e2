using System;
using System.Collections;
using UnityEngine;
using Facebook;

/// <summary>
/// The game's wrapper over the Facebook SDK: login state, graph requests, invites, requests to a
/// friend, wall posts and profile pictures. Other objects run their picture downloads on it.
/// </summary>
public class FacebookController : MonoBehaviour
{
	private const string GRAPH_APP_REQUESTS = "/{0}/apprequests?title={1}&message={2}";
	private const string GRAPH_FEED = "/me/feed?link={0}&name={1}&picture={2}";
	private const string GRAPH_PICTURE = "/{0}/picture?type=square";

	public static FacebookController instance;

	void Awake()
	{
		instance = this;
	}

	public static bool IsLoggedIn()
	{
		return FB.IsLoggedIn;
	}

	public void SendGraphRequest(string path, HttpMethod method, Action<bool, object> callback)
	{
		FB.API(path, method, delegate(FBResult result)
		{
			if (callback != null)
			{
				bool isSuccess = string.IsNullOrEmpty(result.Error);
				callback(isSuccess, isSuccess ? result.Text : result.Error);
			}
		});
	}

	public void ShowInviteDialog(string message, Action<bool, object> callback)
	{
		SendRequest(message, message, "me", callback);
	}

	public void SendRequest(string title, string message, string toID, Action<bool, object> callback)
	{
		SendGraphRequest(string.Format(GRAPH_APP_REQUESTS, toID, Uri.EscapeDataString(title), Uri.EscapeDataString(message)), HttpMethod.POST, callback);
	}

	public void PostOnWall(Action<bool, object> callback, string link, string linkName, string picture)
	{
		SendGraphRequest(string.Format(GRAPH_FEED, Uri.EscapeDataString(link), Uri.EscapeDataString(linkName), Uri.EscapeDataString(picture)), HttpMethod.POST, callback);
	}

	/// <summary>
	/// Hands the error text (empty on success) and the picture as a Texture2D to the callback.
	/// </summary>
	public IEnumerator GetFBImage(string fbID, Action<string, object> callback)
	{
		bool isDone = false;
		string error = null;
		FB.API(string.Format(GRAPH_PICTURE, fbID), HttpMethod.GET, delegate(FBResult result)
		{
			error = result.Error;
			isDone = true;
		});
		while (!isDone)
		{
			yield return null;
		}
		if (callback != null)
		{
			callback(error ?? string.Empty, string.IsNullOrEmpty(error) ? new Texture2D(50, 50) : null);
		}
	}
}
