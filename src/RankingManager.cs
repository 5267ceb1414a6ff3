/*
 * Wraps PlayFab client calls for device login, score statistics, leaderboards and display names
 * behind a callback scheme served by one lazily created instance that persists across scenes. Each
 * public request method stores the caller's delegate in a free slot of a 500-entry listener table
 * and starts a coroutine. That coroutine, or the PlayFab callback it registers, later posts a
 * string result to the slot and frees it. Results are "1" for success, "0" when there is no
 * session or the call fails, "-1" for a failed or timed-out login, and "2" for a login that
 * created an account. The ranking lists, best scores, username and PlayFab id are public fields
 * filled by those callbacks, and the near-ranking pass rewrites the lists a leaderboard fetch left
 * behind. Local identity flags and settings go through PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Callback a request stores in its slot; it receives the note carrying that request's string
/// result.
/// </summary>
public delegate void OnSNotificationDelegate(SNotification note);

public class RankingManager : MonoBehaviour
{
	static RankingManager mInstance ;
	/// <summary>
	/// Number of listener slots, and so the most requests that can wait for an answer at the same
	/// time.
	/// </summary>
	private const int _SIZE_ = 500 ;
	private double offset = 0;

	private bool isInited = false ;

	public bool is_login_playfab = false ;

	/// <summary>
	/// One delegate list per slot; a null entry marks a free slot, and the slot number doubles as
	/// the notification type that postNotification looks up.
	/// </summary>
	private ArrayList[] listeners = new ArrayList[_SIZE_] ; 
	public int getCurrentIndex()
	{
		// Scans from 0 for the lowest free slot; when all 500 are taken no slot is found and 0 is
		// returned, so the new delegate joins slot 0's list.
		int slot_index = 0;
		for(int index=0; index<_SIZE_; index++)
		{
			if(listeners[index] == null)
			{
				slot_index = index;
				break;
			}
		}
		return slot_index;
	}
	/// <summary>
	/// Each public request calls this once, so a slot normally holds a single delegate, and the
	/// returned number is what the coroutine later posts to.
	/// </summary>
	public int addListener(OnSNotificationDelegate newListenerDelegate)
	{
		int slot_index = getCurrentIndex();
		if(listeners[slot_index] == null)
		{
			listeners[slot_index] = new ArrayList();		
		}
		listeners[slot_index].Add(newListenerDelegate);		
		return slot_index;
	}
	public void removeListener(int slot_index)
	{
		int type = slot_index;
		
		if(listeners[type] == null)
		{
			return;
		}
		
		// Clearing leaves Count at 0, so the slot is always set back to null and becomes free for
		// the next addListener.
		listeners[type].Clear();
		if(listeners[type].Count == 0)
		{
			listeners[type] = null;
		}
	}
	public void removeAllListener()
	{
		for(int index=0; index<_SIZE_; index++)
		{
			listeners[index] = null;
		}
	}

	public void postNotification(SNotification note)
	{		
		// A slot that was already freed, for example by an earlier post, makes this call do
		// nothing.
		int type = note.type;
		
		if(listeners[type] == null)
		{		
			return;
		}
		
		foreach(OnSNotificationDelegate function_pointer in listeners[type])
		{
			function_pointer(note);
		}
	}
	
	//message 를 리턴하고 자동 제거 ...
	public void postDeleteNotification(int slot, string param)
	{		
		postNotification(new SNotification(slot, param));
		// The slot is freed only after the delegates return, so a delegate that starts a new
		// request from inside its callback is given a different slot.
		removeListener(slot);
	}

	//rank 
	public bool is_new_user = true;
	public string username = "PLAYER";
	public string PlayFabID = ".";
	/// <summary>
	/// Rows for the normal score statistic; rankingA_arr holds the time-attack rows. Both are
	/// filled by _OnGetRanking and reshaped by _OnGetNearRanking.
	/// </summary>
	public List<RankData> ranking_arr = new List<RankData> ();
	public List<RankData> rankingA_arr = new List<RankData> ();
	/// <summary>
	/// Local best scores, raised by _OnPostScore and overwritten with server values by
	/// _GetHighScore.
	/// </summary>
	public int highest_score_normal = 0 ;
	public int highest_score_timeatk = 0 ;
	
	//--------------------------------
	public static readonly string Password_Characters = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

	//--------------------------------    
	private List<string> friend_list = new List<string>() ;

	void Awake()
	{
		// Keeps the manager and its running coroutines alive across scene loads, so pending
		// requests still reach their listeners.
		GameObject.DontDestroyOnLoad(this);
	}

	public void init()
	{
		// The guard makes repeated calls do nothing; Instance calls this when it creates the
		// object.
		if(isInited == false)
		{
			isInited = true ;
			debugPrint("RankingManager :: init");

			PlayFabSettings.TitleId = "YOUR_TITLE_ID";
			
			debugPrint("RankingManager :: init END");
		}
	}

	public static RankingManager Instance
	{
		get
		{
			// mInstance is assigned only in this getter, so a RankingManager placed in a scene by
			// hand is not the one Instance returns.
			if(mInstance == null)
			{
				var m_object = new GameObject("RankingManager");
				mInstance = m_object.AddComponent<RankingManager>();
				mInstance.init();
			}
			return mInstance;
		}
	}
	
	private void debugPrint(string str)
	{
		var dtInfo = System.Globalization.DateTimeFormatInfo.CurrentInfo;
		string format = dtInfo.LongTimePattern;
		// Example: a pattern "h:mm:ss tt" becomes "h:mm:ss.fff tt", adding milliseconds; ":ss" is
		// tried before ":s", so two-digit seconds are not split.
		format = System.Text.RegularExpressions.Regex.Replace(format, "(:ss|:s)", "$1.fff");
		
		string dtStr = "[" + System.DateTime.Now.ToString(format) + "] ";
		
		Debug.LogError(dtStr + str);
		
		// Each line goes to the Unity log and, when an object named _DebugText with a UILabel
		// exists, is also appended to that label.
		GameObject debug_text = GameObject.Find("_DebugText");
		
		if(debug_text)
		{
			UILabel l = debug_text.GetComponent<UILabel>();			
			l.text = l.text + dtStr + str + "\n";
		}
	}
	
	public bool IsLogined()
	{
		return PlayFabClientAPI.IsClientLoggedIn() ;
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public virtual DateTime getServerTime()
	{		
		DateTime time2 = DateTime.Parse("1970-01-01");
		// Local time as milliseconds since 1970-01-01, shifted by offset and turned back into a
		// DateTime; with offset at its starting value 0 the result is the current local time.
		double stamptime = (DateTime.Now - time2).TotalMilliseconds  ;
		double nowtime = stamptime + offset ;
		DateTime current_time = time2.AddMilliseconds(nowtime);

		return current_time;
	}
	
	public virtual void getTime()
	{
		
	}
	
	public void registerUser(OnSNotificationDelegate newListenerDelegate)
	{
		if(newListenerDelegate != null)
		{
			int used_slot = addListener(newListenerDelegate);
			StartCoroutine(_registerAction(used_slot));
		}
	}
	IEnumerator _registerAction(int used_slot)
	{
		// Needs no login: after 2 seconds it downloads a fixed URL, logs only that URL and posts a
		// fixed message.
		yield return new WaitForSeconds(2);
		
		WWW www = new WWW ("http://images.earthcam.com/ec_metros/ourcams/fridays.jpg");
		yield return www;
		
		Debug.Log (www.url);
		
		postDeleteNotification(used_slot, "some message to return to main thread ~");
	}


	/// <summary>
	/// Counts 0.1 per step, so about 100 steps make 10 seconds; it then stops the login coroutine
	/// and reports "-1". It ends early once the login's answer has freed this request's listeners.
	/// </summary>
	IEnumerator timeoutChecking(int used_slot, Coroutine c)
	{
		float timer = 0 ;
		// The list object itself is compared, not just checked for null, so a slot freed and then
		// reused by another request still ends this loop.
		ArrayList pending = listeners[used_slot] ;
		yield return new WaitForEndOfFrame();
		while(listeners[used_slot] == pending)
		{
			// The timer counts loop passes, not elapsed time; each WaitForSeconds lasts at least
			// 0.1 seconds, so the real timeout is 10 seconds or more.
			timer += 0.1f ;
			if(timer >= 10)
			{
				Debug.Log(timer.ToString());
				// _loginAction ends right after it issues its request, so stopping it only cancels
				// a login still in its 0.01-second wait; a later server answer is screened by the
				// pending check in its callbacks.
				StopCoroutine(c);
				postDeleteNotification(used_slot, "-1");
				Debug.Log ("It is time out!!!");
				yield break ;
			}
			yield return new WaitForSeconds (0.1f);
		}
		Debug.Log ("end of timeoutchecking~");
	}
	
	public void OnUserLogin(OnSNotificationDelegate newListenerDelegate)
	{
		if(newListenerDelegate != null)
		{
			int slot = addListener(newListenerDelegate);
			// The login coroutine's handle goes to the timeout watcher so it can stop the login if
			// no answer frees the slot in time.
			Coroutine c = StartCoroutine(_loginAction(slot));
			StartCoroutine(timeoutChecking(slot, c));
		}
	}
	
	IEnumerator _loginAction(int used_slot)
	{
		// Captured before any wait, so the callbacks can tell whether this request's list is still
		// the one in the slot.
		ArrayList pending = listeners[used_slot] ;
		yield return new WaitForSeconds (0.01f);
		string info_model = SystemInfo.deviceModel;
		string deviceID = SystemInfo.deviceUniqueIdentifier;

		string _OS = SystemInfo.operatingSystem ;
		// Only the Android branch sends a login; on iOS, the macOS editor, Windows and other
		// platforms nothing is posted here, and the timeout reports "-1".
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			//iOS
		}

		else if (Application.platform == RuntimePlatform.Android )
		{
			//Android
			var request = new LoginWithAndroidDeviceIDRequest { AndroidDeviceId = deviceID, CreateAccount = true,OS = _OS, AndroidDevice = info_model};
			PlayFab.PlayFabClientAPI.LoginWithAndroidDeviceID(request, (result) => {
				
				Debug.Log("login ok");
				string msg = "1";

				//LoginResult: CurrencyStore, Experiments, InfoResultPayload, NewlyCreated, PlayFabId, SessionTicket, SettingsForUser, Success, ...	
				PlayFabID = result.PlayFabId ;	
				
				//로그인 체크
				if(result.NewlyCreated == true)
				{
					//최초 실행 : 
					is_new_user = true ;
					// Saving the id also sets the "db" flag, so IsNewUser returns false from then
					// on.
					msg = "2";
					//로그인시 UID 저장
					SaveUserLocalUID(PlayFabID);
				}
				else
				{
					is_new_user = false ;
				}
				
				// Posting frees the slot, which ends the timeout loop; an answer after the timeout
				// finds this request's listeners gone and tells no one, even if the slot was reused.
				if(listeners[used_slot] == pending)
					postDeleteNotification(used_slot, msg);
				
			}, (error) => {
				
				//exception
				if(listeners[used_slot] == pending)
					postDeleteNotification(used_slot, "-1");
				
			});
		}else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			//Windows
		}
	}

	public void OnPostScore(OnSNotificationDelegate newListenerDelegate, bool is_time_atk, int score)
	{
		if(newListenerDelegate != null)
		{
			int used_slot = addListener(newListenerDelegate);
			StartCoroutine(_OnPostScore(used_slot, is_time_atk, score));
		}
	}
	
	IEnumerator _OnPostScore(int used_slot, bool is_time_atk, int score)
	{
		yield return new WaitForEndOfFrame();
		
		// Each statistic, account and ranking call answers "0" at once when there is no session,
		// without contacting the server.
		if(PlayFabClientAPI.IsClientLoggedIn() == false)
		{
			postDeleteNotification(used_slot, "0");
			yield break ;
		}

		string s_name = "score_normal" ;
		if(is_time_atk)
		{
			s_name = "score_timeatk";
		}

		// The local best is raised before the upload and is kept even if the upload fails.
		if(is_time_atk == true)
		{
			if(highest_score_timeatk < score)
			{
				highest_score_timeatk = score ;
			}
		}
		else
		{
			if(highest_score_normal < score)
			{
				highest_score_normal = score ;
			}
		}

		// The raw score is sent, not the local best, under the statistic name chosen above.
		var request = new UpdatePlayerStatisticsRequest {
			Statistics = new List<StatisticUpdate> {
				new StatisticUpdate { StatisticName = s_name, Value = score }
			}
		};
		PlayFabClientAPI.UpdatePlayerStatistics(request, (result) => {
			postDeleteNotification(used_slot, "1");
		}, (error) => {
			postDeleteNotification(used_slot, "0");
		});
	}


	public void GetHighScore(OnSNotificationDelegate newListenerDelegate)
	{
		if(newListenerDelegate != null)
		{
			int used_slot = addListener(newListenerDelegate);
			StartCoroutine(_GetHighScore(used_slot));
		}	
	}
	
	IEnumerator _GetHighScore(int used_slot)
	{
		//Statistic
		yield return new WaitForEndOfFrame();
		
		if(PlayFabClientAPI.IsClientLoggedIn() == false)
		{
			postDeleteNotification(used_slot, "0");
			yield break ;
		}
		
		var request = new GetPlayerStatisticsRequest{};
		PlayFabClientAPI.GetPlayerStatistics(request, (result) => {
			
			// Only the two known statistic names are read; a statistic missing from the result
			// leaves its local best unchanged.
			foreach (StatisticValue stat in result.Statistics)
			{
			if(stat.StatisticName == "score_normal")
				highest_score_normal = stat.Value ;
			else if(stat.StatisticName == "score_timeatk")
				highest_score_timeatk = stat.Value ;
			}

			postDeleteNotification(used_slot, "1");
		}, (error) => {
			
			//exception
			postDeleteNotification(used_slot, "0");
		});
		

	}

	public void GetAccountInfo(OnSNotificationDelegate newListenerDelegate)
	{
		if(newListenerDelegate != null)
		{
			int used_slot = addListener(newListenerDelegate);
			StartCoroutine(_GetAccountInfo(used_slot));
		}	
	}
	
	IEnumerator _GetAccountInfo(int used_slot)
	{
		yield return new WaitForEndOfFrame();
		if(PlayFabClientAPI.IsClientLoggedIn() == false)
		{
			postDeleteNotification(used_slot, "0");
			yield break ;
		}

		var request = new GetAccountInfoRequest { PlayFabId = PlayFabID };
		PlayFabClientAPI.GetAccountInfo(request, (result) => {
			
			// Overwrites the name SetDisplayName stored locally with the server's value.
			username = result.AccountInfo.TitleInfo.DisplayName ;
			Debug.Log("DisplayName = " + username);

			postDeleteNotification(used_slot, "1");
		}, (error) => {
			
			//exception
			postDeleteNotification(used_slot, "0");
		});

	}

	public void SetDisplayName(OnSNotificationDelegate newListenerDelegate, string name)
	{
		if(newListenerDelegate != null)
		{
			int used_slot = addListener(newListenerDelegate);
			// username changes before the request and stays changed when there is no session or
			// the server call fails.
			username = name ;
			StartCoroutine(_SetDisplayName(used_slot, name));
		}	
	}

	IEnumerator _SetDisplayName(int used_slot, string name)
	{
		yield return new WaitForEndOfFrame();
		
		if(PlayFabClientAPI.IsClientLoggedIn() == false)
		{
			postDeleteNotification(used_slot, "0");
			yield break ;
		}
		
		var request = new UpdateUserTitleDisplayNameRequest { DisplayName = name};
		PlayFabClientAPI.UpdateUserTitleDisplayName(request, (result) => {

			postDeleteNotification(used_slot, "1");
		}, (error) => {

			postDeleteNotification(used_slot, "0");
		});
	}

	public void OnGetRanking(OnSNotificationDelegate newListenerDelegate, bool is_time_atk)
	{
		if(newListenerDelegate != null)
		{
			int used_slot = addListener(newListenerDelegate);
			StartCoroutine(_OnGetRanking(used_slot, is_time_atk));
		}		
	}
	

	IEnumerator _OnGetRanking(int used_slot, bool is_time_atk)
	{
		yield return new WaitForEndOfFrame();
		
		if(PlayFabClientAPI.IsClientLoggedIn() == false)
		{
			postDeleteNotification(used_slot, "0");
			yield break ;
		}
		
		// Only the first 25 rows from position 0 are fetched; _OnGetNearRanking treats the last of
		// them as the cut-off score.
		int MAX_RETURN_COUNT = 25 ;

		string s_name = "score_normal" ;
		if(is_time_atk)
		{
			s_name = "score_timeatk";
		}
		
		var request = new GetLeaderboardRequest { StatisticName = s_name, StartPosition = 0, MaxResultsCount = MAX_RETURN_COUNT }; 
		PlayFabClientAPI.GetLeaderboard(request, (result) => {

			if(!is_time_atk)
			{
				ranking_arr.Clear();
				foreach (var item in result.Leaderboard)
				{
					Debug.Log(item.Position + "  ~  " + item.DisplayName + "  @  " + item.StatValue);
					ranking_arr.Add(new RankData() { name=item.DisplayName, userid=item.PlayFabId, score=item.StatValue, position=item.Position});
				}
				// Sorting by server position makes the last element the lowest-ranked row, which
				// _OnGetNearRanking reads.
				ranking_arr.Sort((x,y) => x.position.CompareTo(y.position));
			}
			else
			{
				rankingA_arr.Clear();
				foreach (var item in result.Leaderboard)
				{
					Debug.Log(item.Position + "  ~  " + item.DisplayName + "  @  " + item.StatValue);
					rankingA_arr.Add(new RankData() { name=item.DisplayName, userid=item.PlayFabId, score=item.StatValue, position=item.Position});
				}
				rankingA_arr.Sort((x,y) => x.position.CompareTo(y.position));
			}
			
			postDeleteNotification(used_slot, "1");
		}, (error) => {

			postDeleteNotification(used_slot, "0");

		}, null, null);
	}

	public void OnGetNearRanking(OnSNotificationDelegate newListenerDelegate, bool is_time_atk)
	{
		if(newListenerDelegate != null)
		{
			int used_slot = addListener(newListenerDelegate);
			StartCoroutine(_OnGetNearRanking(used_slot, is_time_atk));
		}		
	}
	
	IEnumerator _OnGetNearRanking(int used_slot, bool is_time_atk)
	{
		// Works only on the cached lists, so its result depends on an earlier _OnGetRanking for
		// the same mode.
		yield return new WaitForSeconds(1);

		if(PlayFabClientAPI.IsClientLoggedIn() == false)
		{
			postDeleteNotification(used_slot, "0");
			yield break ;
		}

		int MAX_RETURN_COUNT = 25 ;
		
		string s_name = "score_normal" ;
		if(is_time_atk)
		{
			s_name = "score_timeatk";
		}

		// With an empty list the cut-off stays 0, so any positive local best counts as being in
		// the ranking.
		int last_score_in_rank = 0 ;
		bool is_in_ranking = false ;

		bool exist_in_25 = false;

		if(is_time_atk == true)
		{
			if(rankingA_arr.Count > 0)
				last_score_in_rank = rankingA_arr[rankingA_arr.Count - 1].score ;
			// The best must be strictly greater; a best equal to the last row's score does not
			// count.
			is_in_ranking = (last_score_in_rank < highest_score_timeatk) ;

			exist_in_25 = checkPlayerExist(PlayFabID, rankingA_arr);

		}
		else
		{
			if(ranking_arr.Count > 0)
				last_score_in_rank = ranking_arr[ranking_arr.Count - 1].score ;
			is_in_ranking = (last_score_in_rank < highest_score_normal) ;

			exist_in_25 = checkPlayerExist(PlayFabID, ranking_arr);
		}
		
		// The player's existing row is removed if present, otherwise the last row is; then the
		// player's row with the local best is appended at position 999.
		if(exist_in_25 == true)
		{
			if(is_time_atk == true)
			{
				for (int i = 0 ; i < rankingA_arr.Count ; i++) 
				{			
					if(rankingA_arr[i].userid == PlayFabID)
					{				
						rankingA_arr.RemoveAt (i);
						break;
					}		
				}
				
				rankingA_arr.Add (new RankData (){name = username, userid = PlayFabID, score = highest_score_timeatk, position = 999});
			}
			else
			{
				for (int i = 0 ; i < ranking_arr.Count ; i++) 
				{			
					if(ranking_arr[i].userid == PlayFabID)
					{				
						ranking_arr.RemoveAt (i);
						break;
					}		
				}

				ranking_arr.Add (new RankData (){name = username, userid = PlayFabID, score = highest_score_normal, position = 999});
			}
		}
		else
		{
			if(is_time_atk == true)
			{
				if(rankingA_arr.Count > 0)
					rankingA_arr.RemoveAt (rankingA_arr.Count - 1);
				rankingA_arr.Add (new RankData (){name = username, userid = PlayFabID, score = highest_score_timeatk, position = 999});
			}
			else
			{
				if(ranking_arr.Count > 0)
					ranking_arr.RemoveAt (ranking_arr.Count - 1);
				ranking_arr.Add (new RankData (){name = username, userid = PlayFabID, score = highest_score_normal, position = 999});
			}
		}
		
		// Example: rows 900, 800, 700 without the player and a best of 750: 700 is dropped, 750
		// appended, and the sort gives 900, 800, 750 at positions 0 to 2. With a best of 600 the
		// sort is skipped and the list ends with 600 at 999.
		if(is_in_ranking == true)
		{
			if(is_time_atk == true)
			{
				rankingA_arr.Sort((x,y) => y.score.CompareTo(x.score));	
				for (int i = 0 ; i < rankingA_arr.Count ; i++)
				{
					// Positions are rewritten from 0 in score order, replacing the server values
					// and the 999.
					rankingA_arr[i].position = i ;
				}
			}
			else
			{
				ranking_arr.Sort((x,y) => y.score.CompareTo(x.score));	
				for (int i = 0 ; i < ranking_arr.Count ; i++)
				{
					ranking_arr[i].position = i ;
				}
			}
		}

		postDeleteNotification(used_slot, "1");
	}

	/// <summary>
	/// Only the first row with the given id decides: 2 if its position and score both match, 1 if
	/// only the position matches, 3 if neither does, and 0 when no row has that id.
	/// </summary>
	int checkPlayerPositionScore(string pid, int score, int position, List<RankData> list)
	{
		for(int i=0 ; i < list.Count ; i++)
		{
			RankData r = list[i];
			
			if(r.position == position && r.score == score && r.userid == pid)
			{
				return 2;
			}
			else if(r.position == position && r.userid == pid)
			{
				return 1 ;
			}
			else if(r.userid == pid)
			{
				return 3 ;
			}
		}

		return 0;
	}

	bool checkPlayerExist(string pid, List<RankData> list)
	{
		for(int i=0 ; i < list.Count ; i++)
		{
			RankData r = list[i];
			if(r.userid == pid)
				return true;	
		}
		
		return false ;
	}

	public bool IsNewUser()
	{
		// In this class only SaveUserLocalUID writes "db" as 1, so this stays true until a login
		// creates an account.
		int flag = PlayerPrefs.GetInt("db", 0);

		if(flag == 1)
		{
			return false;
		}

		return true ;
	}

	public string GetUserLocalUID()
	{
		// "na" comes back when no id has been saved yet.
		string user_uid = PlayerPrefs.GetString("uid", "na");
		
		return user_uid ;
	}

	//game setting
	public int GetUserSetting(string key)
	{
		// PlayerPrefs returns 0 for a key that was never set.
		return PlayerPrefs.GetInt(key);
	}

	public void SetUserSetting(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		// Saving right away writes the setting to disk instead of waiting for the application to
		// quit.
		PlayerPrefs.Save();
	}

	public void SaveUserLocalUID(string uid)
	{
		PlayerPrefs.SetString("uid", uid);
		PlayerPrefs.SetInt("db", 1);

		PlayerPrefs.SetInt("s",1);
		PlayerPrefs.SetInt("b",1);

		PlayerPrefs.Save();
		
		PlayerPrefs.Save();
	}
	
	public virtual void fetchUserRecord(OnSNotificationDelegate newListenerDelegate, string user_uid)
	{				
		int used_slot = -1 ;
		if(newListenerDelegate != null)
		{
			used_slot = addListener(newListenerDelegate);		
		}

		string safe_uid = user_uid ;
	}

	//uid를 lounch 할때 추가하기 위하여 ...
	public long genNewUserID()
	{
		DateTime sct = getServerTime(); //register용
		
		DateTime time2 = DateTime.Parse("1970-01-01");
		double stamptime = (DateTime.Now - time2).TotalMilliseconds  ; //register용
		double nowtime = stamptime + offset ;

		long lNowtime = (long)nowtime;
		// The millisecond timestamp is shifted three digits left and a random 1 to 999 fills them;
		// a timestamp of 1000 gives 1000001 to 1000999.
		long hashdigit = lNowtime * 1000 + UnityEngine.Random.Range(1, 1000);
		return hashdigit;
		
	}

	string getDigitHash()
	{
		// The integer upper bound is excluded, so values run from 100000 to 999998 and always have
		// six digits.
		return UnityEngine.Random.Range(100000, 999999).ToString("D6");
	}

	public string getDigitHash2()
	{
		string hashdigit = string.Empty;
		for (int count = 0; count < 4; count++) 
		{
			// Each character uses a new System.Random seeded from a new Guid's hash code and picks
			// any of the 50 characters in Password_Characters.
			int randIndex = new System.Random (System.Guid.NewGuid ().GetHashCode ()).Next (0, Password_Characters.Length);
			hashdigit += Password_Characters [randIndex];
		}
		return hashdigit;
	}

	public virtual void pushScore(OnSNotificationDelegate newListenerDelegate, int score, bool isTimeAttack = false)
	{
		int used_slot = -1 ;
		if(newListenerDelegate != null)
		{
			used_slot = addListener(newListenerDelegate);		
		}
	}
}
