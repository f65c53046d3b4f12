// Stand-in for the Facebook SDK (FB, FBResult, delegates, Facebook.HttpMethod): a local sign-in and social service that answers at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	private static Dictionary<string, string> apiReplies = new Dictionary<string, string>();

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }
	public static string AppId { get { return Environment.GetEnvironmentVariable("FB_APP_ID") ?? "0"; } }

	// Starts a fresh session: logged out, no API replies set up.
	public static void Init(InitDelegate onInitComplete)
	{
		IsLoggedIn = false;
		UserId = "";
		apiReplies.Clear();
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		UserId = "10001";
		callback(new FBResult("{\"user_id\":\"10001\",\"access_token\":\"token-10001\"}"));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
	}

	// The number of friends picked in the dialog is the setting FB_INVITE_FRIENDS (0: the dialog is cancelled).
	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		int friends;
		int.TryParse(Environment.GetEnvironmentVariable("FB_INVITE_FRIENDS"), out friends);
		if (friends <= 0)
			callback(new FBResult("{\"cancelled\":true}"));
		else
			callback(new FBResult("{\"request\":\"50001\",\"to\":[" + string.Join(",", Enumerable.Range(20001, friends).Select(id => "\"" + id + "\"")) + "]}"));
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		callback(new FBResult("{\"id\":\"10001_60001\"}"));
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		string json;
		if (apiReplies.TryGetValue(query, out json))
			callback(new FBResult(json));
		else
			callback(new FBResult("", "No reply for " + query));
	}

	// For tests: the reply API gives for this exact query (cleared by Init).
	public static void SetApiReply(string query, string json)
	{
		apiReplies[query] = json;
	}
}
