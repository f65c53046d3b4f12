/*
 * Wraps the Facebook SDK for the game: it initialises the SDK, logs in with the permissions in
 * facebookLoginPermission, fetches the profile, permissions and friend lists through Graph API
 * calls, and sends score posts, app requests and feed shares. Results arrive later in SDK
 * callbacks, which parse the JSON with MiniJSON into FacebookUser, UserPermissions and
 * FacebookFriend values and then raise the static events. Requests that need a login set a pending
 * flag and call Login with OnLoginComplete, which replays the flagged requests once the SDK
 * reports a logged-in user. Awake publishes the instance through Instance.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using Facebook.MiniJSON;

using SmartLocalization;


public class FacebookManager : MonoBehaviour {

	public delegate void OnFacebookLogin(bool state);
	public delegate void OnFacebookLogout(bool state);
	public delegate void OnFacebookUserAllDetailsAquired(bool state);
	public delegate void OnFacebookFriendsReceived(List<FacebookFriend> friends, List<FacebookFriend> appInstalledFriends);
	
	/// <summary>
	/// These events are static, so listeners subscribe without holding the instance; each raiser
	/// checks for null first, so firing with no subscribers does nothing.
	/// </summary>
	public static event OnFacebookLogin onFacebookLogin;
	public static event OnFacebookLogout onFacebookLogout;
	public static event OnFacebookUserAllDetailsAquired onFacebookUserAllDetailsAquired;
	public static event OnFacebookFriendsReceived onFacebookFriendsReceived;

    /// <summary>
    /// Lets code outside this class raise the details event; unlike FireUserAllDetailAquiredEvent
    /// it skips the Log call.
    /// </summary>
    public static void RaiseDetail(bool state)
    {
        if (onFacebookUserAllDetailsAquired != null)
            onFacebookUserAllDetailsAquired(state);
    }
	
	
	/// <summary>
	/// Assigned in Awake with no check for an existing instance, so the last one to wake wins.
	/// </summary>
	public static FacebookManager Instance;


    /// <summary>
    /// Makes DoFaceookActivity treat a connection over mobile data as no connection and show the
    /// no-internet popup.
    /// </summary>
    private const bool allowCarrierDataNetwork = false;
    private const string pingAddress = "8.8.8.8"; // Google Public DNS server
    private const float waitingTime = 2.0f;                 // time to wait for response

	public WWW www;

	public string applicationID;
	
	private string jsonUrl = "https://graph.facebook.com/USER_ID?fields=id,name,friends.fields%28id,email,name,first_name,last_name,picture,installed%29&access_token=YOUR_ACCESS_TOKEN";
    public string facebookLoginPermission = "public_profile,email,publish_actions,user_friends";
	internal bool isFBInitialised = false;
	internal bool isFBLogin = false;

	public bool isUnityDefaultGUI = true;
	/// <summary>
	/// Gates LogError output and the per-friend dump in OnGetFriends; other Debug.Log calls ignore
	/// it.
	/// </summary>
	public bool isDebug = true;

	public FacebookUser user;
	public List<FacebookFriend> facebookFriends = new List<FacebookFriend>();
	public List<FacebookFriend> appInstalledFacebookFriends = new List<FacebookFriend>();
	private UserPermissions userPermissions;
	
	private bool isPageLikeRquested = false;
	/// <summary>
	/// Pending-request flags, replayed from OnLoginComplete: requestFriends replays
	/// GetLeaderbordFriends, friendsRequested replays GetFacebookFriends and isPostScreenRequested
	/// replays PostScreenShotOnFB. Each method clears its own flag on entry and sets it only when
	/// it must log in first.
	/// </summary>
	private bool requestFriends = false;
	private bool isPostScreenRequested = false;
	private bool isLeaderBordRequested = false;
	
	private bool friendsRequested = false;
	private bool inviteRequested = false;

	#region CONNECTION_VARS
    /// <summary>
    /// Shared between DoFaceookActivity, which starts the ping, and ConnectionUpdate, which polls
    /// it and clears it when finished; only one ping is tracked at a time.
    /// </summary>
    private Ping ping;
    private float pingStartTime;
    #endregion
	
	protected string status = "Ready";
	public string FriendSelectorTitle = "TAFU";
	public string FriendSelectorMessage = "Come play this Great Game";
	/// <summary>
	/// FBAppRequest parses these: FriendSelectorFilters as a JSON list, FriendSelectorExcludeIds
	/// split on commas and FriendSelectorMax as an integer, with an empty string meaning the value
	/// is not passed.
	/// </summary>
	public string FriendSelectorFilters = string.Empty;
	public string FriendSelectorData = "{}";
	public string FriendSelectorExcludeIds = string.Empty;
	public string FriendSelectorMax = string.Empty;
	
	public string FeedToId = string.Empty;
	/// <summary>
	/// ShareOnFacebook passes FeedLink, FeedLinkName, FeedLinkCaption and FeedLinkDescription to
	/// FB.Feed, and empty strings in the other text slots.
	/// </summary>
	public string FeedLink = string.Empty;
	public string FeedLinkName = string.Empty;
	public string FeedLinkCaption = string.Empty;
	public string FeedLinkDescription = string.Empty;
	public string FeedPicture = string.Empty;
	public string FeedMediaSource = string.Empty;
	public string FeedActionName = string.Empty;
	public string FeedActionLink = string.Empty;
	public string FeedReference = string.Empty;
	public bool IncludeFeedProperties = false;
	private Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();	

	// Use this for initialization
	void Awake () {
		Instance = this;

		this.user = new FacebookUser ();
	}
	
	void Start () {
	}
	
	public IEnumerator InitializationCoroutine () {
		
		InitialiseFacebook();
		
		yield return null;
	}

	public void PostScreenShotOnFB()
	{
		// Cleared first so that the replay from OnLoginComplete, which runs while logged in, takes
		// the posting branch instead of asking for a login again; a failed login leaves the flag
		// set for the next successful one.
		isPostScreenRequested = false;

		if(FB.IsLoggedIn)
		{
			StartCoroutine(PostScreenShot());
		}
		else
		{
			isPostScreenRequested = true;
			Login(OnLoginComplete);
		}
	}
	
	public void ScorePost (int score)
	{
		// Converts the integer to text for the form data, so 42 is sent as "42".
		Dictionary<string, string> data = new Dictionary<string, string>() { {"score", "" + score } };
		FB.API("/me/scores", Facebook.HttpMethod.POST, ScorePostCallback, data);
	}

	private void ScorePostCallback (FBResult result)
	{	
	}
	
	public void PageLike()
	{
	}
	
	public void OnPageLike(FBResult result)
	{
	}
	
	/// <summary>
	/// Walks the liked pages in the data list and stops at the first entry whose id equals the page
	/// id literal; a response without data, or an entry without id, throws KeyNotFoundException.
	/// </summary>
	public void OnRequestLikeList(FBResult result)
	{
		var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		List<object> friendsList = dict ["data"] as List<object>;
		foreach (var friendEntry in friendsList) {
			var currentFriendDict = friendEntry as Dictionary<string, object>;
			if(currentFriendDict["id"].ToString().Equals("YOUR_PAGE_ID"))	
				break;
		}
	}
	
	public void RequestLikesList()
	{
		FB.API("me/likes",Facebook.HttpMethod.GET,OnRequestLikeList);
	}
	
	void OnApplicationPause(bool pause)
	{	
		if(!pause)
		{
			if(isPageLikeRquested)
			{
				isPageLikeRquested = false;
			}
		}
	}

	public void InitialiseFacebook()
	{
		FB.Init (OnInitComplete);
	}
	
	/// <summary>
	/// Does nothing when already logged in, so the callback passed in never runs in that case;
	/// every caller here checks FB.IsLoggedIn before relying on it.
	/// </summary>
	public void Login(FacebookDelegate paramcallback)
	{
		if (!FB.IsLoggedIn) {
			FB.Login (facebookLoginPermission,paramcallback);
		}
	}

    public void OnLoginComplete(FBResult result)
    {
        if (CheckFBResult(result))
        {
            var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
            // A response that carries access_token_expires_at while the SDK still reports no login
            // is treated as a failed login: the SDK is logged out and listeners get false.
            if (dict != null && !FB.IsLoggedIn && dict.ContainsKey("access_token_expires_at"))
            {
                Logout();
                FireOnFacebookLoginEnvent(false);
            }
            else if (FB.IsLoggedIn)
            {
                Debug.Log("Login Successfull");
                FireOnFacebookLoginEnvent(true);
                // Permissions and profile are fetched only after subscribers have seen the
                // successful login; then the requests that waited for it go out.
                GetUserDetails();
                if (friendsRequested)
                    GetFacebookFriends();
                if (requestFriends)
                    GetLeaderbordFriends();
                if (isPostScreenRequested)
                    PostScreenShotOnFB();
            }
            else
            {
                FireOnFacebookLoginEnvent(false);
            }
        }
        else
        {
            FireOnFacebookLoginEnvent(false);
        }
    }

    /// <summary>
    /// Makes the same result check as OnLoginComplete but only reports the outcome: it fetches no
    /// profile, replays no pending request, and raises no event at all when the SDK reports no
    /// login and the expiry key is absent.
    /// </summary>
    private void LoginCallback(FBResult result)
    {
        if (CheckFBResult(result))
        {
            var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
            if (dict != null && !FB.IsLoggedIn && dict.ContainsKey("access_token_expires_at"))
            {
                Logout();
                FireOnFacebookLoginEnvent(false);
            }
            else if (FB.IsLoggedIn)
            {
                FireOnFacebookLoginEnvent(true);
            }
        }
        else
        {
            FireOnFacebookLoginEnvent(false);
        }
    }

	void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}
	
	/// <summary>
	/// FB.Logout returns without waiting; the coroutine waits until FB.IsLoggedIn turns false and
	/// only then raises the logout event.
	/// </summary>
	private void Logout()
	{
		FB.Logout();
		StartCoroutine (CheckForFireLogoutDelegate ());
	}
	
	private void ApprequestLoginCallback (FBResult result)
	{	
		// Retries the app request only when the login succeeded without an error; otherwise the
		// request is dropped.
		if(FB.IsLoggedIn && result.Error == null)
		{
			FBAppRequest ();
		}
	}
	
	private void FBAppRequest()
	{
		// When not logged in, this call only starts the login; ApprequestLoginCallback comes back
		// here once the login succeeds.
		if (!FB.IsLoggedIn) {
			Login (ApprequestLoginCallback);
		} else {
			// An empty FriendSelectorMax leaves no cap. Text that is not an integer, such as
			// "ten", makes int.Parse throw, stores the message in status and also leaves no cap.
			int? maxRecipients = null;
			if (this.FriendSelectorMax != string.Empty)
			{
				try
				{
					maxRecipients = int.Parse(this.FriendSelectorMax);
				}
				catch (System.Exception e)
				{
					this.status = e.Message;
				}
			}
	
			// An empty string passes null; otherwise "1,2" becomes the array ["1","2"], given as
			// the suggested-recipients argument.
			string[] recipientSuggestions = this.FriendSelectorExcludeIds == string.Empty ? null : this.FriendSelectorExcludeIds.Split(',');
	
			List<object> filters = null;
			if (!string.IsNullOrEmpty(FriendSelectorFilters))
			{
				try
				{
					filters = Json.Deserialize(FriendSelectorFilters) as List<object>;
				}
				catch
				{
					// Any parse exception is replaced by a generic one, so the method exits before
					// FB.AppRequest is called.
					throw new System.Exception("JSON Parse error");
				}
			}
	
			FB.AppRequest(this.FriendSelectorMessage, null, filters, recipientSuggestions, maxRecipients, this.FriendSelectorData, this.FriendSelectorTitle, AppRequestCallback);
		}
	}
	
	
	public void CallAppRequestAsFriendSelector()
	{
        InternetChecker.Instance.DoInternetActivity(FBAppRequest, true);
	}
	
	private void AppRequestCallback(FBResult result)
	{
		Debug.Log ("Error : "+result.Error);
		Debug.Log ("Result : "+result.Text);
		if (result.Error == null) {
			var dict = Json.Deserialize (result.Text) as Dictionary<string,object>;
			
			// Check for responses
			object temp = 0;
			if (dict.TryGetValue ("cancelled", out temp)) {
				Debug.Log ("Request cancelled");
			} else if (dict.TryGetValue ("request", out temp)) {
				Debug.Log ("Request sent");
				// The first sent request on a locked game unlocks it, resets the failure count and
				// swaps the views instead of paying the invite reward.
				if (!DataManager.Instance.gameData.IsGameUnlocked) 
				{
					DataManager.Instance.gameData.IsGameUnlocked = true;
					DataManager.Instance.gameData.NoOfTimesFailed = 0;
					UIManager.Instance.fadeView.ShowView (
						new List<GameObject>() {UIManager.Instance.mainView.gameObject},
						new List<GameObject>() {UIManager.Instance.oneTimeLockView.gameObject}
					);
					UIManager.Instance.gamePlayView.SetPowersValue ();
				} 
				else 
				{
					Debug.Log (result.Text);
					Debug.Log ("showing popup");
					Debug.Log ("time scale  :" + Time.timeScale);
					var resultDic = Json.Deserialize (result.Text) as Dictionary<string, object>;
					// A missing "to" list leaves idList null, which skips the minimum check and
					// goes straight to the reward.
					List<object> idList = resultDic.ContainsKey ("to") ? resultDic ["to"] as List<object> : null;
					print ("ID list count : " + (idList != null ? idList.Count : 0));
					// With NoOfFriendsToInviteForReward at 5, sending to 3 ids shows the
					// minimum-limit popup naming 5. Sending to 5 or more records today, shows the
					// congratulations popup and adds 3 bombs and 3 lasers.
					if (idList != null && idList.Count < DataManager.Instance.gameData.NoOfFriendsToInviteForReward) 
					{
                        UIManager.Instance.inviteFriendMinLimit.ShowView();
                        UIManager.Instance.inviteFriendMinLimit.transform.GetChild(0).GetComponent<Text>().text = "You have not yet invited " + DataManager.Instance.gameData.NoOfFriendsToInviteForReward + " friends";
					} 
					else 
					{
                        // Stores the date as a count of days, so the same day of another month differs.
                        PlayerPrefs.SetInt("fbInvitationDate", Extensions.TodayInDays());
						UIManager.Instance.congratulationsPopup.ShowView ();

						DataManager.Instance.gameData.NoOfBombs += 3;
						DataManager.Instance.gameData.NoOfLasers += 3;
						UIManager.Instance.gamePlayView.SetPowersValue ();

						Debug.Log ("Request sent to friends");
						Debug.Log (DataManager.Instance.gameData.NoOfBombs);
					}
				}
			}
		}
	}

    /// <summary>
    /// Polls the shared ping once per frame. A finished ping runs the action, a ping older than
    /// waitingTime shows the no-internet popup, and either outcome clears ping and ends the
    /// coroutine; while ping is null it keeps yielding.
    /// </summary>
    private IEnumerator ConnectionUpdate(System.Action facebookAction)
    {
        while (true)
        {
            if (ping != null)
            {
                bool stopCheck = true;

                // Check if the ping was successful or not
                if (ping.isDone)
                {
                    facebookAction();
                }
                // Check if the ping has run out of time
                else if (Time.unscaledTime - pingStartTime >= waitingTime)
                {
                    UIManager.Instance.noInternetPopup.ShowView();
                }
                // If not, continue waiting for a response
                else
                {
                    stopCheck = false;
                }

                // Stop the check if not waiting anymore
                if (stopCheck)
                {
                    ping = null;
                    yield break;
                }
            }

            yield return null;
        }
    }

    private void DoFaceookActivity(System.Action facebookAction)
    {
        // Check if carrier data network is allowed or not
        bool isConnected;
        // Only local-area reachability counts as connected outright; mobile data depends on
        // allowCarrierDataNetwork, and anything else is treated as offline.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            isConnected = allowCarrierDataNetwork;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            isConnected = true;
        }
        else
        {
            isConnected = false;
        }

        // If not connected, alert the user
        if (isConnected==false)
        {
            UIManager.Instance.noInternetPopup.ShowView();

            return;
        }

        // Save time of ping and create it
        pingStartTime = Time.unscaledTime;
        // Reachability reports only the network type, so the action also waits for this ping to
        // finish.
        ping = new Ping(pingAddress);

        StartCoroutine(ConnectionUpdate(facebookAction));
    }

	private void ShareOnFacebook()
	{
        // When not logged in, only the login starts; ShareLoginCallback then calls Share, which
        // passes the internet check again before this method runs.
        if (!FB.IsLoggedIn)
        {
            Login(ShareLoginCallback);
        }
        else
        {
            string link = FeedLink;
            FB.Feed
            (
                string.Empty,
                link,
                FeedLinkName,
                FeedLinkCaption,
                FeedLinkDescription,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                null,
                ShareCallBack
            );
        }
	}

	public void Share()
	{
		InternetChecker.Instance.DoInternetActivity (ShareOnFacebook, true);
	}

	private void ShareLoginCallback(FBResult result)
	{	
		if(FB.IsLoggedIn && result.Error == null)
		{
			Share();
		}
	}

	private void ShareCallBack(FBResult result)
	{
		Debug.Log (result.Text);
	}
	
	private void Callback1(FBResult result)
	{
	}
	
	private void GetUserDetails()
	{
		// Both requests are sent at once and their callbacks arrive independently; only
		// OnUserDetail raises an event.
		GetUserPermissions ();
		GetMe();
	}
	
	private void GetMe()
	{
		// Asks for score alongside the profile so ParseUserDetails can pick out this app's score.
		FB.API ("me?fields=id,email,name,first_name,last_name,picture,score", Facebook.HttpMethod.GET,OnUserDetail);
	}

	private void GetUserPermissions()
	{
		FB.API ("me/permissions", Facebook.HttpMethod.GET,OnGetPermission);
	}
	
	
	public void GetFacebookFriends()
	{
		friendsRequested = false;

		if(FB.IsLoggedIn)
		{
			// Asks for both friends and taggable_friends; ParseFriendsDetails appends the two
			// lists into one.
			FB.API ("me?fields=id,name,friends.fields(id,name,first_name,last_name,picture,installed),taggable_friends.fields(id,name,first_name,last_name,picture,installed)", Facebook.HttpMethod.GET,OnGetFriends);
		}
		else
		{
			friendsRequested = true;
			Login (OnLoginComplete);
		}
	}

	public void GetLeaderbordFriends()
	{
		requestFriends = false;

		if(FB.IsLoggedIn)
		{
			// Adds the email and score fields but shares OnGetFriends, so either request replaces
			// facebookFriends and raises the same event.
			FB.API ("me?fields=id,name,friends.fields(id,name,first_name,last_name,picture,installed,email,score)", Facebook.HttpMethod.GET,OnGetFriends);
		}
		else
		{
			Login (OnLoginComplete);
			requestFriends = true;
		}
	}

	/// <summary>
	/// Any non-null Error counts as failure and is logged only when isDebug is set; a result
	/// without an error passes even if its text is empty.
	/// </summary>
	private bool CheckFBResult (FBResult result)
	{
		if (result.Error != null) {
			LogError (result.Error);

			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// id, name, first_name and last_name must be present, or the dictionary lookup throws; email,
	/// score and picture are optional and stay null when absent.
	/// </summary>
	private FacebookUser ParseUserDetails(string json)
	{
        FacebookUser fbuser = new FacebookUser ();
		
		Dictionary<string,object> dict = Json.Deserialize (json) as Dictionary<string,object>;
		
		fbuser.id = dict ["id"].ToString ();
		if(dict.ContainsKey("email"))
		{
			fbuser.email = dict ["email"].ToString ();
		}

        if (dict.ContainsKey("score"))
        {
            Dictionary<string, object> scoreDict = dict["score"] as Dictionary<string, object>;
            // Each value under score is a list of records. A record counts when it has a score and
            // its application id equals FB.AppId, and the last such record wins: a record {score:
            // 120, application: {id: this app's id}} sets score to "120".
            foreach (KeyValuePair<string, object> kvPair in scoreDict)
            {
                List<object> currRecList = kvPair.Value as List<object>;

                foreach (object ob in currRecList)
                {
                    Dictionary<string, object> currRecDict = ob as Dictionary<string, object>;
                    if (currRecDict.ContainsKey("score"))
                    {
                        Dictionary<string, object> currApp = currRecDict["application"] as Dictionary<string, object>;
                        if (currApp["id"].Equals(FB.AppId))
                        {
                            fbuser.score = currRecDict["score"].ToString();
                        }
                    }
                }
            }
        }

		fbuser.name = dict ["name"].ToString ();
		fbuser.firstName = dict ["first_name"].ToString ();
		fbuser.lastName = dict ["last_name"].ToString ();
		if(dict.ContainsKey("picture"))
		{
	        // Reads picture.data.url; a picture without data or url throws KeyNotFoundException.
	        Dictionary<string, object> picture = (Dictionary<string, object>)((Dictionary<string, object>)dict["picture"])["data"];
			fbuser.profilePictureLink = picture["url"].ToString();
		}

		return fbuser;
	}
	
	private UserPermissions ParseUserPermission (string json)
	{
		UserPermissions up = new UserPermissions ();
		
		Dictionary<string,object> dict = Json.Deserialize (json) as Dictionary<string,object>;
		// Only the first entry of data is read. Each known key becomes true when its value prints
		// as "1", so {installed: 1, email: 0} gives installed true and email false; unknown keys
		// are ignored, and an empty or missing list leaves every flag false.
		if(dict.ContainsKey("data"))
		{
			List<object> permissionList = dict["data"] as List<object>;
			if(permissionList.Count>0)
			{
				Dictionary<string, object> records = permissionList[0] as Dictionary<string, object>;
				foreach(var item in records)
				{
					switch(item.Key)
					{
					case "installed":
						up.installed = item.Value.ToString() == "1";
						break;
					case "basic_info":
						up.basicInfo = item.Value.ToString() == "1";
						break;
					case "email":
						up.email = item.Value.ToString() == "1";
						break;
					case "publish_actions":
						up.publishActions = item.Value.ToString() == "1";
						break;
					case "user_friends":
						up.userFriends = item.Value.ToString() == "1"; 
						break;
					}
				}
			}
		}
		
		return up;
	}
	
	/// <summary>
	/// Friends are appended first, then taggable friends, with no duplicate check, so someone in
	/// both sections appears twice; installed entries are also copied into installedFriends.
	/// </summary>
	private List<FacebookFriend> ParseFriendsDetails (string json, out List<FacebookFriend> installedFriends)
	{
		List<FacebookFriend> fbFriends = new List<FacebookFriend> ();
		installedFriends = new List<FacebookFriend>();
		
		Dictionary<string,object> dict = Json.Deserialize (json) as Dictionary<string,object>;
		if(dict.ContainsKey("friends"))
		{
			Dictionary<string, object> dataDict = dict["friends"] as Dictionary<string, object>;
			if(dataDict.ContainsKey("data"))
			{
				List<object> tempList = dataDict["data"] as List<object>;
				foreach(object ob in tempList)
				{
					Dictionary<string, object> friendDict = ob as Dictionary<string, object>;
					FacebookFriend fbFriend = GetFriend(friendDict);
					fbFriends.Add(fbFriend);
					
					if(fbFriend.installed)
					{
						installedFriends.Add(fbFriend);
					}
				}
			}
		}

		if(dict.ContainsKey("taggable_friends"))
		{
			Dictionary<string, object> dataDict = dict["taggable_friends"] as Dictionary<string, object>;
			if(dataDict.ContainsKey("data"))
			{
				List<object> tempList = dataDict["data"] as List<object>;
				foreach(object ob in tempList)
				{
					Dictionary<string, object> friendDict = ob as Dictionary<string, object>;
					FacebookFriend fbFriend = GetFriend(friendDict);
					fbFriends.Add(fbFriend);
					
					if(fbFriend.installed)
					{
						installedFriends.Add(fbFriend);
					}
				}
			}
		}

		return fbFriends;
	}
	
	private FacebookFriend GetFriend (Dictionary<string, object> friendDict)
	{
		// Every key is optional. Fields for missing keys stay null, because new on a struct with
		// no arguments gives default values rather than the constructor's empty strings.
		FacebookFriend fb = new FacebookFriend ();
		if(friendDict.ContainsKey("id"))
		{
			fb.id = friendDict ["id"].ToString ();	
		}
		if(friendDict.ContainsKey("email"))
		{
			fb.email = friendDict ["email"].ToString ();	
		}
		if(friendDict.ContainsKey("name"))
		{
			fb.name = friendDict ["name"].ToString ();	
		}
		if(friendDict.ContainsKey("first_name"))
		{
			fb.firstName = friendDict ["first_name"].ToString ();	
		}
		if(friendDict.ContainsKey("last_name"))
		{
			fb.lastName = friendDict ["last_name"].ToString ();	
		}
		if(friendDict.ContainsKey("installed"))
		{
			// bool.Parse accepts "true" or "false" in any letter case; any other text throws
			// FormatException.
			fb.installed = bool.Parse(friendDict ["installed"].ToString ());	
		}
		if(friendDict.ContainsKey("picture"))
		{
			Dictionary<string, object> tempDict = (Dictionary<string, object>)((Dictionary<string, object>)friendDict["picture"])["data"];
			if(tempDict.ContainsKey("url"))
			{
				fb.profilePictureLink = tempDict["url"].ToString();
			}
		}
		if(friendDict.ContainsKey("score"))
		{
		    Dictionary<string, object> scoreDict = friendDict["score"] as Dictionary<string, object>;
            if (scoreDict != null && scoreDict.Count != 0)
            {
                // Uses the same record search as ParseUserDetails: the last record whose
                // application id equals FB.AppId sets the score.
                foreach (KeyValuePair<string, object> kvPair in scoreDict)
                {
                    List<object> currRecList = kvPair.Value as List<object>;
                    foreach (object ob in currRecList)
                    {
                        Dictionary<string, object> currRecDict = ob as Dictionary<string, object>;
                        if (currRecDict.ContainsKey("score"))
                        {
                            Dictionary<string, object> currApp = currRecDict["application"] as Dictionary<string, object>;
                            if (currApp["id"].Equals(FB.AppId))
                            {
                                fb.score = currRecDict["score"].ToString();
                            }
                        }
                    }
                }
            }
        }
		else
		{
			fb.score = "0";
		}

		// A score key with no matching record leaves score null, and blank or single-space text is
		// normalised too, so every friend ends with a score string, "0" by default.
		if (fb.score == null || fb.score.Equals(string.Empty) || fb.score.Equals(" ")) {
			fb.score = "0";
				}

		return fb;
	}
	
	private void FireOnFacebookLoginEnvent(bool state)
	{
		if(onFacebookLogin != null)
		{
			onFacebookLogin(state);
		}
	}
	
	private void FireUserAllDetailAquiredEvent(bool state)
	{
		Log ("NativUnity(FireUserAllDetailAquiredEvent) : OnFacebookUserAllDetailsAquired Fired");
		
		if(onFacebookUserAllDetailsAquired!=null)
		{
			onFacebookUserAllDetailsAquired(state);
		}
	}

	private void FireOnFacebookLogoutEvent(bool state)
	{
		Log("NativUnity(FireOnFacebookLogoutEvent) : OnFacebookLogout Fired");
		if(onFacebookLogout != null)
		{
			onFacebookLogout(state);
		}
	}
	
	/// <summary>
	/// Has an empty body, so every Log call in this class prints nothing; only LogError and direct
	/// Debug calls reach the console.
	/// </summary>
	private void Log(string message)
	{
	}
	
	
	private void LogError(string message)
	{
		if(isDebug)
		{
			Debug.LogError(message);
		}
	}
	
	
	private void DebugResponse(string url)
	{
		StartCoroutine (DebugFBJsonResponse (url));
	}
	
	/// <summary>
	/// Gives the request up to 10 seconds, counted in scaled Time.deltaTime, so the limit does not
	/// advance while Time.timeScale is 0; on a timeout or an error it logs and stops.
	/// </summary>
	private IEnumerator DebugFBJsonResponse(string url)
	{
		WWW www = new WWW(url);
		float elapsedTime = 0.0f;
		
		while (!www.isDone)
		{
			elapsedTime += Time.deltaTime;	
			if(elapsedTime >=10.0f)
				break;

			yield return null;
		}
		
		if(!www.isDone || !string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(string.Format ("Fail Whale!\n{0}", www.error));
			yield break;
		}
		
		string response = www.text;
	}
	
	private IEnumerator CheckForFireLogoutDelegate ()
	{
		// Polled once per frame; if the SDK already reports no login, the event fires at once,
		// inside StartCoroutine.
		while(FB.IsLoggedIn)
		{
			yield return null;
		}
		FireOnFacebookLogoutEvent(true);
	}


	private void PostScreenShotCallback(FBResult result)
	{

	}

	private IEnumerator PostScreenShot()
	{
		yield return 0;
	}
	
	
	
	
	//CALLBACKS
	
	private void OnInitComplete()
	{
		// If the SDK reports a login right after initialising, listeners get a login event and the
		// profile is fetched without Login being called; pending request flags are not replayed
		// here.
		if(FB.IsLoggedIn)
		{
			Log("NativeUnity(userId) : "+FB.UserId);
			FireOnFacebookLoginEnvent(true);
			GetUserDetails();
		}
	}
	
	private void OnAppRequest (FBResult result)
	{
		if (CheckFBResult (result))
		{
			Log ("NativUnity(AppRequestComplete) : "+result.Text);
		}
	}
	
	private void OnAuthResponseComplete (FBResult result)
	{
		if (CheckFBResult (result))
		{
			Log ("NativeUnity(auth) : ");
			Log ("NativeUnity(error) : " + result.Error);
			Log ("NativeUnity(text) : "+result.Text);
		}
	}
	
	private void OnUserDetail(FBResult result)
	{
		if (CheckFBResult (result))
		{
			Log (result.Text);
			// Replaces user as a whole; a failed call keeps the old value but still raises the
			// event with false.
			this.user = ParseUserDetails(result.Text);
			FireUserAllDetailAquiredEvent(true);
		}
		else
		{
			FireUserAllDetailAquiredEvent(false);
		}
	}
		
	private void OnGetPermission(FBResult result)
	{
		if (CheckFBResult (result))
		{
			Log (result.Text);
			// On failure the previous permissions are kept and no event is raised.
			this.userPermissions = ParseUserPermission (result.Text);
		}
	}
		
	
	private void OnGetFriends(FBResult result)
	{
		if (CheckFBResult (result))
		{	
			// The out argument writes the installed-friends list straight into its field, while
			// facebookFriends takes the return value.
			this.facebookFriends = ParseFriendsDetails(result.Text, out this.appInstalledFacebookFriends);
			
			if(isDebug)
			{
				for(int i=0; i<facebookFriends.Count; i++)
				{
					Debug.Log(facebookFriends[i].name + " : " + facebookFriends[i].email);
				}
				Debug.Log("-----------------Installed------------------");
				for(int i=0; i<this.appInstalledFacebookFriends.Count; i++)
				{
					Debug.Log(this.appInstalledFacebookFriends[i].name + " : " + this.appInstalledFacebookFriends[i].id);
				}
			}
			Debug.Log("Total:     " + this.appInstalledFacebookFriends.Count);
			
			// Failed calls raise nothing, so listeners hear about friends only on success.
			if(onFacebookFriendsReceived != null)
			{
				onFacebookFriendsReceived(this.facebookFriends, this.appInstalledFacebookFriends);
			}
		}
	}


}

/// <summary>
/// FacebookUser is a value type: copying user or a list element copies all its fields, so changing
/// a copy leaves FacebookManager's data unchanged.
/// </summary>
public struct FacebookUser
{
	private string _id;
	private string _email;
	private string _name;
	private string _firstName;
	private string _lastName;

	private string _profilePictureLink;
	private string _profilePictureOfflinePath;

	private string _score;

	/// <summary>
	/// The empty-string defaults apply only when at least one argument is given; new FacebookUser()
	/// skips this constructor and leaves every field null.
	/// </summary>
	public FacebookUser(
		string id = "", 
		string email = "", 
		string name = "", 
		string firstName = "", 
		string lastName = "", 
		string profilePictureLink = "", 
		string profilePictureOfflinePath = "", 
		string score = "")
	{
		this._id = id;
		this._email = email;
		this._name = name;
		this._firstName = firstName;
		this._lastName = lastName;
		this._profilePictureLink = profilePictureLink;
		this._profilePictureOfflinePath = profilePictureOfflinePath;
		this._score = score;
	}

	public string id
	{
		get { return _id; }
		set { _id = value; }
	}

	public string email
	{
		get { return _email; }
		set { _email = value; }
	}

	public string name
	{
		get { return _name; }
		set { _name = value; }
	}

	public string firstName
	{
		get { return _firstName; }
		set { _firstName = value; }
	}

	public string lastName
	{
		get { return _lastName; }
		set { _lastName = value; }
	}

	public string profilePictureLink
	{
		get { return _profilePictureLink; }
		set { _profilePictureLink = value; }
	}

	public string profilePictureOfflinePath
	{
		get { return _profilePictureOfflinePath; }
		set { _profilePictureOfflinePath = value; }
	}

	public string score
	{
		get { return _score; }
		set { _score = value; }
	}
}

/// <summary>
/// Set only by ParseUserPermission; every flag defaults to false.
/// </summary>
public struct UserPermissions
{
	private bool _installed;
	private bool _basicInfo;
	private bool _email;
	private bool _publishActions;
	private bool _userFriends;

	public bool installed
	{
		get { return _installed; }
		set { _installed = value; }
	}

	public bool basicInfo
	{
		get { return _basicInfo; }
		set { _basicInfo = value; }
	}

	public bool email
	{
		get { return _email; }
		set { _email = value; }
	}

	public bool publishActions
	{
		get { return _publishActions; }
		set { _publishActions = value; }
	}

	public bool userFriends
	{
		get { return _userFriends; }
		set { _userFriends = value; }
	}
}

/// <summary>
/// Filled by GetFriend from one friend JSON object; like FacebookUser, it is copied on assignment.
/// </summary>
public struct FacebookFriend
{
	private string _id;
	private string _email;
	private string _name;
	private string _firstName;
	private string _lastName;

	private bool _installed;

	private string _profilePictureLink;
	private string _profilePictureOfflinePath;

	private string _score;

	public FacebookFriend(
		string id = "",
		string email="",
		string name = "", 
		string firstName = "", 
		string lastName = "", 
		bool installed = false,
		string profilePictureLink="", 
		string profilePictureOfflinePath="", 
		string score = "")
	{
		this._id = id;
		this._email = email;
		this._name = name;
		this._firstName = firstName;
		this._lastName = lastName;

		this._installed = installed;

		this._profilePictureLink = profilePictureLink;
		this._profilePictureOfflinePath = profilePictureOfflinePath;

		this._score = score;
	}

	public string id
	{
		get { return _id; }
		set { _id = value; }
	}

	public string email
	{
		get { return _email; }
		set { _email = value; }
	}

	public string name
	{
		get { return _name; }
		set { _name = value; }
	}

	public string firstName
	{
		get { return _firstName; }
		set { _firstName = value; }
	}

	public string lastName
	{
		get { return _lastName; }
		set { _lastName = value; }
	}

	public bool installed
	{
		get { return _installed; }
		set { _installed = value; }
	}

	public string profilePictureLink
	{
		get { return _profilePictureLink; }
		set { _profilePictureLink = value; }
	}

	public string profilePictureOfflinePath
	{
		get { return _profilePictureOfflinePath; }
		set { _profilePictureOfflinePath = value; }
	}

	public string score
	{
		get { return _score; }
		set { _score = value; }
	}
}
