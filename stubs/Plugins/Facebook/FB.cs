// Stand-in for the Facebook SDK (FB, FBResult, Facebook.HttpMethod); see README.
// Sign-in stand-in: not logged in at first; FB.Login signs in a local test user whose id and name come from
// GAME_FB_USER_ID / GAME_FB_USER_NAME (defaults "100001" / "Test User"); "/me" answers that user, "/me/friends"
// the ids listed in GAME_FB_FRIENDS (comma-separated; none by default); requests, invites and wall posts
// (graph POSTs) succeed and are printed. Callbacks are called at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        POST
    }

    public delegate void InitDelegate();
    public delegate void FacebookDelegate(FBResult result);
}

/// <summary>The answer to a Facebook call: Text holds JSON, Error is null on success.</summary>
public class FBResult
{
    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FB
{
    private static string userId = string.Empty;
    private static string userName = string.Empty;
    private static int posts;

    public static bool IsLoggedIn { get { return userId.Length > 0; } }

    public static void Init(Facebook.InitDelegate onInitComplete)
    {
        if (onInitComplete != null) onInitComplete();
    }

    public static void Login(string scope, Facebook.FacebookDelegate callback)
    {
        userId = Setting("GAME_FB_USER_ID", "100001");
        userName = Setting("GAME_FB_USER_NAME", "Test User");
        Debug.Log("[Facebook] logged in as " + userName + " (" + userId + "), scope: " + scope);
        Answer(callback, Json(new Dictionary<string, object> { { "user_id", userId } }), null);
    }

    public static void Logout()
    {
        Debug.Log("[Facebook] logged out " + userId);
        userId = string.Empty;
        userName = string.Empty;
    }

    /// <summary>
    /// Graph request. GET "/me" (any fields) gives id and name, GET "/me/friends" the GAME_FB_FRIENDS ids,
    /// GET "/{id}/picture" the id; POST "/{id}/apprequests?title&amp;message" (requests, invites) and
    /// POST "/me/feed?link&amp;name&amp;picture" (wall posts) are printed and succeed.
    /// </summary>
    public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback)
    {
        string[] parts = (query ?? string.Empty).Split(new[] { '?' }, 2);
        string[] path = parts[0].Trim('/').Split('/');
        string args = parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Replace('&', ' ')) : string.Empty;
        string last = path[path.Length - 1];
        if (!IsLoggedIn)
        {
            Answer(callback, null, "Not logged in.");
        }
        else if (method == Facebook.HttpMethod.GET && path.Length == 1 && path[0] == "me")
        {
            Answer(callback, Json(new Dictionary<string, object> { { "id", userId }, { "name", userName } }), null);
        }
        else if (method == Facebook.HttpMethod.GET && path.Length == 2 && last == "friends")
        {
            var friends = new List<object>();
            foreach (string id in Setting("GAME_FB_FRIENDS", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                friends.Add(new Dictionary<string, object> { { "id", id.Trim() }, { "name", id.Trim() } });
            }
            Answer(callback, Json(new Dictionary<string, object> { { "data", friends } }), null);
        }
        else if (method == Facebook.HttpMethod.GET && path.Length == 2 && last == "picture")
        {
            Answer(callback, Json(new Dictionary<string, object> { { "id", path[0] } }), null);
        }
        else if (method == Facebook.HttpMethod.POST && path.Length == 2 && (last == "apprequests" || last == "feed"))
        {
            posts++;
            Debug.Log("[Facebook] " + (last == "feed" ? "wall post: " : "request to " + path[0] + ": ") + args);
            Answer(callback, Json(new Dictionary<string, object> { { "id", userId + "_" + posts } }), null);
        }
        else
        {
            Answer(callback, null, "Unsupported graph request: " + method + " " + query);
        }
    }

    private static void Answer(Facebook.FacebookDelegate callback, string text, string error)
    {
        if (callback != null) callback(new FBResult(text, error));
    }

    private static string Json(Dictionary<string, object> data)
    {
        return Facebook.MiniJSON.Json.Serialize(data);
    }

    private static string Setting(string name, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }
}
