// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a local player signs in at once, no network.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST }
	public enum OGActionType { SEND }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}
	public interface ILoginResult : IResult { }
	public interface IAppInviteResult : IResult { }
	public interface IShareResult : IResult { }
	public interface IAppRequestResult : IResult { }
	public interface IGraphResult : IResult
	{
		IDictionary<string, object> ResultDictionary { get; }
	}

	class Result : ILoginResult, IAppInviteResult, IShareResult, IAppRequestResult, IGraphResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public IEnumerable<string> Permissions { get { return m_listPermission; } }
		internal List<string> m_listPermission = new List<string>();
	}

	public static class FB
	{
		// The local player: no picture URL, so the game asks for no download.
		public const string LOCAL_ID = "local";
		public const string LOCAL_NAME = "Player";

		static int s_nScore = -1;

		/// <summary>Host.Reset: logged out, no score, as in a new process.</summary>
		public static void Reset()
		{
			AccessToken.CurrentAccessToken = null;
			s_nScore = -1;
		}

		public static bool IsLoggedIn { get { return null != AccessToken.CurrentAccessToken; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			// Runs onInitComplete before returning and never calls onHideUnity, whereas the SDK
			// calls onHideUnity when its own dialogs cover the game.
			if (null != onInitComplete) { onInitComplete(); }
		}

		public static void ActivateApp()
		{
			UnityEngine.Debug.Log("FB: ActivateApp");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			_LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			_LogIn(permissions, callback);
		}

		/// <summary>
		/// Grants every requested permission at once with no dialog and never reports Cancelled,
		/// unlike the SDK's login screen.
		/// </summary>
		static void _LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (null == AccessToken.CurrentAccessToken) { AccessToken.CurrentAccessToken = new AccessToken(); }
			foreach (string perm in permissions)
			{
				if (false == AccessToken.CurrentAccessToken.m_listPermission.Contains(perm)) { AccessToken.CurrentAccessToken.m_listPermission.Add(perm); }
			}
			UnityEngine.Debug.Log("FB: logged in as " + LOCAL_NAME);
			if (null != callback) { callback(_Ok()); }
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			UnityEngine.Debug.Log("FB: logged out");
		}

		/// <summary>
		/// Answers only these queries, from local data, instead of sending them to the Graph API;
		/// GET me/friends always gives an empty list.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, Dictionary<string, string> formData = null)
		{
			Result result = _Ok();
			if (false == IsLoggedIn)
			{
				result.Error = "not logged in";
			}
			else if (method == HttpMethod.POST && query.StartsWith("/me/scores"))
			{
				s_nScore = int.Parse(formData["score"]);
			}
			else if (method == HttpMethod.GET && query.StartsWith("me/friends"))
			{
				result.ResultDictionary = new Dictionary<string, object>() { { "data", new List<object>() } };
			}
			else if (method == HttpMethod.GET && query.StartsWith("me"))
			{
				Dictionary<string, object> me = new Dictionary<string, object>();
				me["id"] = LOCAL_ID;
				me["name"] = LOCAL_NAME;
				me["picture"] = new Dictionary<string, object>() { { "data", new Dictionary<string, object>() { { "url", string.Empty }, { "is_silhouette", true } } } };
				if (0 <= s_nScore)
				{
					me["scores"] = new Dictionary<string, object>() { { "data", new List<object>() { new Dictionary<string, object>() { { "score", s_nScore } } } } };
				}
				result.ResultDictionary = me;
			}
			else
			{
				result.Error = "unknown query " + query;
			}
			UnityEngine.Debug.Log("FB: API " + method + " " + query + (null == result.Error ? "" : " error: " + result.Error));
			if (null != callback) { callback(result); }
		}

		/// <summary>
		/// Only logs and reports success, where the SDK opens a share dialog.
		/// </summary>
		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			UnityEngine.Debug.Log("FB: FeedShare " + link);
			if (null != callback) { callback(_Ok()); }
		}

		public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			UnityEngine.Debug.Log("FB: AppRequest " + message);
			if (null != callback) { callback(_Ok()); }
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
			{
				UnityEngine.Debug.Log("FB: AppInvite " + appLinkUrl);
				if (null != callback) { callback(_Ok()); }
			}
		}

		static Result _Ok()
		{
			Result result = new Result();
			result.RawResult = "{}";
			result.ResultDictionary = new Dictionary<string, object>();
			return result;
		}
	}
}
