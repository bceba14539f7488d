/*
 * Wraps the Facebook Unity SDK for login, sharing, invites, app requests, Graph API reads and
 * score posting, and profile picture downloads. Start begins SDK init, and once init completes the
 * app activation is reported. Dialog-style calls share one callback slot that HandleResult fires.
 * Graph calls each keep their own slot and fill myInfo or listFriend before firing it. GetPicture
 * merges concurrent requests for one URL into a single coroutine download and caches the texture
 * for later calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using System.Linq;

public class GFaceBookManager : GSingletonMono<GFaceBookManager>
{
	/// <summary>
	/// Filled from Graph API responses; score stays 0 when the response has no scores entry.
	/// </summary>
	public struct User
	{
		public string	id ;
		public string	name ;
		public int	score ;
		public string	url ;
		public bool	silhouette ;
	}

	/// <summary>
	/// error is null on success; IsCancelled is true only when HandleResult sees a cancelled
	/// dialog, and the Graph handlers always pass false.
	/// </summary>
	public delegate void func(string error , bool IsCancelled);

	/// <summary>
	/// One slot shared by Login, LoginForPublish, AppInvite, Share and Request, so starting another
	/// before the result arrives replaces the pending callback; HandleResult nulls it after firing.
	/// </summary>
	func			m_onCallback;
	/// <summary>
	/// The Graph callback slots are never cleared and stay set until the next call replaces them.
	/// </summary>
	func			m_onFriendCallback ;
	func			m_onMyInfoCallback ;
	func			m_onPostScoreCallback ;

	Dictionary<string , Texture2D>				m_hashPicture = new Dictionary<string, Texture2D>();
	/// <summary>
	/// A URL has an entry here only while its download coroutine is running, which is how
	/// GetPicture avoids a second download.
	/// </summary>
	Dictionary<string , List<funcTexture>>		m_hashPictureCallback = new Dictionary<string, List<funcTexture>>();

	public delegate void funcTexture(Texture2D texture);

	public bool						connected { get { return FB.IsLoggedIn; } }
	public bool						publishAction
	{
		get 
		{
			if(FB.IsLoggedIn)
			{
				var perms = AccessToken.CurrentAccessToken.Permissions;
				if(perms.Contains("publish_actions")) 
				{
					return true ;
				}
			}
			
			return false ;
		}
	}

	User							m_myInfo = new User();
	public User myInfo { get { return m_myInfo ;} }

	List<User>						m_listFriend = new List<User>();
	public List<User> listFriend { get { return m_listFriend ; } }

	private bool				m_IsPublishActions = false ;

	void Start()
	{
		FB.Init(this.OnInitComplete , this.OnHideUnity);
	}

	/// <summary>
	/// With IsPublishActions true, a successful read login is not reported yet: HandleResult first
	/// asks for publish_actions in a second login.
	/// </summary>
	public void Login(func onCallback , bool IsPublishActions = true)
	{
		m_onCallback = onCallback ;

		m_IsPublishActions = IsPublishActions ;

		var perms = new List<string>()
		{"public_profile", "email", "user_friends"};

		FB.LogInWithReadPermissions(perms, this.HandleResult);
	}

	public void LoginForPublish(func onCallback)
	{
		// Reset so the HandleResult for this second login reports its result instead of requesting
		// publish permission again.
		m_IsPublishActions = false;

		m_onCallback = onCallback ;

		var perms = new List<string>(){"publish_actions"};
		FB.LogInWithPublishPermissions(perms, this.HandleResult);
	}

	public void Logout()
	{
		FB.LogOut();

		// Stopping coroutines drops in-flight downloads without calling their callbacks; clearing
		// the callback map as well lets a later GetPicture start a new download instead of waiting
		// on a list that nothing will empty.
		this.StopAllCoroutines () ;
		m_hashPicture.Clear();
		m_hashPictureCallback.Clear();
	}

	public void AppInvite(string url , func onCallback , System.Uri previewImageUrl = null)
	{
		m_onCallback = onCallback;
		// System.Uri throws on a null or non-absolute url, before any SDK call is made.
		FB.Mobile.AppInvite(new System.Uri(url) , previewImageUrl, this.HandleResult);
	}

	public void LoadFriend(func onCallback)
	{
		m_onFriendCallback = onCallback;
		// Asks for a 100x100 picture and scores, the fields OnFriendCallback parses.
		FB.API("me/friends?fields=name,picture.width(100).height(100),scores", HttpMethod.GET, this.OnFriendCallback);
	}

	public void GetMyInfo(func onCallback)
	{
		m_onMyInfoCallback = onCallback;
		FB.API("me?fields=name,picture.width(100).height(100),scores", HttpMethod.GET, this.OnMyInfoCallback);
	}
		
	public void PostScore(int nScore , func onCallback)
	{
		m_onPostScoreCallback = onCallback;

		Dictionary<string , string> hash = new Dictionary<string, string> ();
		hash ["score"] = nScore.ToString ();
		FB.API("/me/scores", HttpMethod.POST, this.OnPostScoreCallback, hash);
	}

	public void Share(string url , string title , string caption , string desc , string imageUrl , func onCallback)
	{
		m_onCallback = onCallback;
		// url and imageUrl both go through System.Uri, so each must be a non-null absolute URI.
		FB.FeedShare(string.Empty , new System.Uri(url), title , caption , desc , new System.Uri(imageUrl), string.Empty, this.HandleResult);
	}

	public void GetPicture(string url , funcTexture onSuccess)
	{
		if (string.IsNullOrEmpty(url)){return ;}

		Texture2D texture = null ;
		if(m_hashPicture.TryGetValue(url , out texture))
		{
			if(null!=onSuccess)
			{
				onSuccess(texture) ;
			}
		}
		else
		{
			List<funcTexture> listCB = null ;
			if(false == m_hashPictureCallback.TryGetValue(url , out listCB))
			{
				listCB = new List<funcTexture>() ;
				m_hashPictureCallback.Add(url , listCB) ;
			}

			// Only the first caller for a URL starts the download; for example, three calls before
			// it completes give one request and three callbacks. A null onSuccess is stored but
			// skipped on delivery.
			listCB.Add(onSuccess) ;
			if(1==listCB.Count)
			{
				StartCoroutine(OnPictureCB(url)) ;
			}
		}
	}

	public void Request(func onCallback ,string message , string requestID , string objectID , string data , string title)
	{
		m_onCallback = onCallback;
		// requestID is a comma-separated recipient list; for example, "a,b" becomes two
		// recipients.
		FB.AppRequest(message , OGActionType.SEND , objectID , requestID.Split(',') , data , title ,this.HandleResult);
	}

	void HandleResult(IResult result)
	{
		if (result == null || !string.IsNullOrEmpty(result.Error))
		{
			string error = (result == null) ? "unknown error" : result.Error;
			if(null!=m_onCallback)
			{
				m_onCallback(error , false) ;
				m_onCallback = null ;
			}
		}
		else if (result.Cancelled)
		{
			if(null!=m_onCallback)
			{
				m_onCallback(null , true) ;
				m_onCallback = null ;
			}
		}
		else if (!string.IsNullOrEmpty(result.RawResult))
		{
			if(null!=m_onCallback)
			{
				//publish_actions 권한이 있는지
				if(m_IsPublishActions)
				{
					// When the permission is missing, the callback is kept and handed to the
					// second login started after 0.5 s, so the caller hears only that login's
					// result.
					var perms = AccessToken.CurrentAccessToken.Permissions;
					if(false==perms.Contains("publish_actions")) 
					{
						// Invoke finds the method by name, so renaming OnLoginForPublish stops
						// this step without a compile error.
						this.Invoke("OnLoginForPublish",0.5f) ;
						return ;
					}
				}

				m_onCallback(null , false) ;
				m_onCallback = null ;
			}
		}
		else
		{
		}
	}

	void OnLoginForPublish()
	{
		LoginForPublish(m_onCallback);
	}

	void OnPostScoreCallback(IGraphResult result)
	{
		if (result != null && string.IsNullOrEmpty(result.Error))
		{
			if(null!=m_onPostScoreCallback)
			{
				m_onPostScoreCallback(null , false) ;
			}
		}
		else
		{
			string error = (result == null) ? "unknown error" : result.Error;
			if(null!=m_onPostScoreCallback)
			{
				m_onPostScoreCallback(error , false) ;
			}
		}
	}

	void OnFriendCallback(IGraphResult result)
	{
		if (result != null && string.IsNullOrEmpty(result.Error))
		{
			var dict = result.ResultDictionary;

			// The casts expect the JSON shape requested in LoadFriend; a missing key or an
			// unexpected type throws here, and the callback is not called.
			var data = (List<object>)dict["data"];
			// Cleared only on success, so a failed request leaves the previous list in place.
			m_listFriend.Clear() ;
			foreach(object iter in data)
			{
				var datas = (Dictionary<string, object>)iter;
				User info ;
				info.id =  (string)datas["id"];
				info.name = (string)datas["name"];
				var picture = (Dictionary<string, object>)((Dictionary<string, object>)datas["picture"])["data"];
				info.url = (string)picture["url"];
				info.silhouette = (bool)picture["is_silhouette"];
				info.score = 0 ;
				if(datas.ContainsKey("scores"))
				{
					var scores = (Dictionary<string, object>)datas["scores"] ;
					var scoreData = (List<object>)scores["data"];
					// With several score entries, the last one wins; for example, 120 then 80
					// gives 80.
					foreach(object iterData in scoreData)
					{
						var scoreDatas = (Dictionary<string, object>)iterData ;
						info.score = GValueParse.IntParse(scoreDatas["score"].ToString());
					}
				}

				m_listFriend.Add(info) ;
			}

			if(null!=m_onFriendCallback)
			{
				m_onFriendCallback(null , false) ;
			}
		}
		else
		{
			string error = (result == null) ? "unknown error" : result.Error;
			if(null!=m_onFriendCallback)
			{
				m_onFriendCallback(error , false) ;
			}
		}
	}

	void OnMyInfoCallback(IGraphResult result)
	{
		if (result != null && string.IsNullOrEmpty(result.Error))
		{
			// m_myInfo is a field, so these assignments update it in place, while myInfo returns a
			// copy of the struct.
			var datas = (Dictionary<string, object>)result.ResultDictionary;
			m_myInfo.id =  (string)datas["id"];
			m_myInfo.name = (string)datas["name"];
			var picture = (Dictionary<string, object>)((Dictionary<string, object>)datas["picture"])["data"];
			m_myInfo.url = (string)picture["url"];
			m_myInfo.silhouette = (bool)picture["is_silhouette"];
			m_myInfo.score = 0 ;
			if(datas.ContainsKey("scores"))
			{
				var scores = (Dictionary<string, object>)datas["scores"] ;
				var scoreData = (List<object>)scores["data"];
				foreach(object iterData in scoreData)
				{
					var scoreDatas = (Dictionary<string, object>)iterData ;
                    m_myInfo.score = GValueParse.IntParse(scoreDatas["score"].ToString());
				}
			}

			if(null!=m_onMyInfoCallback)
			{
				m_onMyInfoCallback(null , false) ;
			}
		}
		else
		{
			string error = (result == null) ? "unknown error" : result.Error;
			if(null!=m_onMyInfoCallback)
			{
				m_onMyInfoCallback(error , false) ;
			}
		}
	}

	private void OnInitComplete()
	{
		FB.ActivateApp();
	}

	/// <summary>
	/// Pauses game time while the SDK UI hides the game and sets it back to 1, which does not
	/// restore any other earlier timeScale.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		if (isGameShown)
		{
			Time.timeScale = 1 ;
		}
		else
		{
			Time.timeScale = 0 ;
		}
	}


	/// <summary>
	/// Retries until a download succeeds: both an error and a 5-second timeout start a new request,
	/// and only success ends the coroutine.
	/// </summary>
	IEnumerator OnPictureCB(string url)
	{
		float fTime = 0.0f ;
		while(true)
		{
			fTime = 0.0f ;
			WWW www = new WWW(url) ;
			// Gives the request one frame before its state is polled.
			yield return null ;

			while(false==www.isDone && string.IsNullOrEmpty(www.error))
			{
				// Unscaled time keeps the timeout counting while OnHideUnity has set timeScale to
				// 0.
				fTime += Time.unscaledDeltaTime ;
				if(5.0f<fTime)
				{
					www.Dispose() ;
					// A null www makes the check below fail, so the outer loop starts a fresh
					// request.
					www = null ;
					break ;
				}

				yield return null ;
			}

			if(null!=www)
			{
				if(false==string.IsNullOrEmpty(www.error))
				{
					www.Dispose() ;
					www = null ;

					continue; 
				}

				// Cached before callbacks run, so a GetPicture made from a callback is served from
				// the cache, not lost in the list cleared below.
				// texture makes a new Texture2D on each read, so it is read once for the cache and
				// every callback.
				Texture2D texture = www.texture ;
				m_hashPicture.Add(url , texture) ;

				List<funcTexture> listCB = null ;
				if(m_hashPictureCallback.TryGetValue(url , out listCB))
				{
					int i = 0;
					// The count is read once before the loop; callbacks that call GetPicture are
					// served from the cache and do not add to this list.
					int iMax = listCB.Count;
					while(i < iMax)
					{
						if(null!=listCB[i])
						{
							listCB[i](texture);
						}

						++ i ;
					}
					listCB.Clear() ;
				}

				// Removing the entry lets the cache answer later calls for this URL.
				m_hashPictureCallback.Remove(url) ;
				www.Dispose() ;

				break ;
			}
		}
	}
}
