using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;
using UnityEngine.SceneManagement;

public class LogoScreen : MonoBehaviour {


	private const string AndroidRatingURI = "http://play.google.com/store/apps/details?id={0}";
	private const string iOSRatingURI = "itms://itunes.apple.com/us/app/apple-store/{0}?mt=8";
	public string iOSAppID = "YOUR_IOS_APP_ID";

	private string url;
	private string CLIENT_VERSION = "1.08";
	public string display_version = "v1.00";

	public GameObject welcome_pop;
	public GameObject loading_pop;
	public GameObject error_pop;
	public GameObject menu_pop;
	public GameObject ranking_pop;
	public GameObject name_input_pop;
	public GameObject name_field;
	public GameObject name_button_disable;
	public GameObject game_type_pop;
	public GameObject title_container;
	public GameObject update_popup;
	public GameObject quit_popup;

	// Use this for initialization
	void Start () {
		#if UNITY_ANDROID
		url = AndroidRatingURI.Replace("{0}", Application.identifier);
		#endif
		#if UNITY_IOS
		url = iOSRatingURI.Replace("{0}", iOSAppID);
		#endif
		CLIENT_VERSION = Application.version;
		update_popup.SetActive (false);

		display_version = "v" + CLIENT_VERSION;
		game_type_pop.SetActive (false);
		if (RankingManager.Instance.IsLogined() == false) {
			loading_pop.SetActive(true);
			StartCoroutine(delayLogin());
		}

		is_show_rank_free = true;
		title_container.GetComponent<TitleContainerScript>().ShowFreeTitle();
	}

    private void ShowForceUpdatePopup()
    {
        update_popup.SetActive(true);
       
    }

    void compare_version(string c, string s)
    {
        string[] c_arr = c.Split('.');
        string[] s_arr = s.Split('.');

        if (c_arr.Length != s_arr.Length)
        {
            Debug.Log("Version not match");
            ShowForceUpdatePopup();
            return;
        }

        int major_c = System.Convert.ToInt32(c_arr[0]);
        int major_s = System.Convert.ToInt32(s_arr[0]);

        if (major_c != major_s)
        {
            if (major_c < major_s)
            {
                Debug.Log("Version not match");
                ShowForceUpdatePopup();
            }
            return;
        }

        int v_c = System.Convert.ToInt32(c_arr[1]);
        int v_s = System.Convert.ToInt32(s_arr[1]);

        if (v_c < v_s)
        {
            Debug.Log("Version not match");
            ShowForceUpdatePopup();
            return;
        }
    }

    IEnumerator checkVersion()
    {
        yield return new WaitForEndOfFrame();

        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(),
        (result) => {
            if (result.Data == null || !result.Data.ContainsKey("min_version"))
            {
                Debug.Log("min_version");
            }
            else
            {
                string s = result.Data["min_version"];
                Debug.Log("min_version " + s);
                compare_version(CLIENT_VERSION, s);
            }
            
        },
        (error) => {
            Debug.Log("Got error getting titleData:");
            Debug.Log(error.GenerateErrorReport());
            
        });


    }

	/// <summary>
	/// This opens the app's store page.
	/// </summary>
	public void OpenAppStore()
	{
		if (!string.IsNullOrEmpty(url))
		{
			Application.OpenURL(url);
		}
		else
		{
			Debug.LogWarning("Unable to open URL, invalid OS");
		}
	}
	
	IEnumerator delayLogin()
	{
		yield return new WaitForSeconds(0.5f);
		OnClickTest();
	}

	IEnumerator delayScrollView()
	{
		yield return new WaitForSeconds(0.01f);
		GameObject scrollView = GameObject.Find("Scroll View");
		
		if(scrollView != null)
		{
			UIScrollView scrv = scrollView.GetComponent<UIScrollView>();
			scrv.ResetPosition();
		}
		yield return new WaitForSeconds(1f);
	}

	public void OnClickTest()
	{
		RankingManager.Instance.OnUserLogin(OnLoginReply);
	}

	void OnLoginReply(SNotification note)
	{
		if (note.userInfo.ToString() == "2")
		{
			StartCoroutine(showWelcomeMsg(2));
			RankingManager.Instance.GetHighScore(OnhighScoreReply);
			RankingManager.Instance.GetAccountInfo(OnAccountInfoReply);
		}
		else
			if (note.userInfo.ToString() == "1")
			{
				StartCoroutine(showWelcomeMsg(1));
				RankingManager.Instance.GetHighScore(OnhighScoreReply);
				RankingManager.Instance.GetAccountInfo(OnAccountInfoReply);
			}
			else {

				error_pop.SetActive(true);
				Debug.Log("Login error");
			}

		loading_pop.SetActive(false);
		if (RankingManager.Instance.is_new_user)
		{
			ShowNameInputPop();
		}
		else StartCoroutine (checkVersion ());
	}

	public void OnAccountInfoReply(SNotification note){
	}

	public void OnGetRankingData()
	{
		loading_pop.SetActive(true);
		
		RankingManager.Instance.OnGetRanking(OnRankingReply, false);
		
		RankingManager.Instance.OnGetRanking(OnRankingAReply, true);
       
	}

	void OnRankingAReply(SNotification note){
		Debug.Log("OnRankingAReply");
	}

	public void OnClickTestGetRanking()
	{
		RankingManager.Instance.OnGetNearRanking(OnRankingReply, false);
	}

	void OnhighScoreReply(SNotification note)
	{
		
		Debug.Log(RankingManager.Instance.highest_score_normal);
	}

	void OnRankingReply(SNotification note)
	{
		
		
		Debug.Log("OnRankingReply");
		loading_pop.SetActive(false);
		ranking_pop.SetActive(true);
		resetRankData();
		updateRankDataDisplay();
	}

	public void OnShowRankingPop()
	{
		OnGetRankingData();
	}

	public void OnHideRankingPop()
	{
		ranking_pop.SetActive(false);
	}

	bool is_show_rank_free = true;
	public void OnSwitchRankType()
	{
		if(is_show_rank_free)
		{
			title_container.GetComponent<TitleContainerScript>().ShowTimeTitle();
			is_show_rank_free = false;
		}
		else
		{
			title_container.GetComponent<TitleContainerScript>().ShowFreeTitle();
			is_show_rank_free = true;
		}
		resetRankData();
		updateRankDataDisplay();
	}
    
    
    public void updateRankDataDisplay()
    {
    	string user_id = RankingManager.Instance.PlayFabID;
    	
    	for(int i=0; i<25; i++)
    	{
    		GameObject item = GameObject.Find("table_item (" + i.ToString("D2") + ")");
    		if (item != null)
    		{
    			if(is_show_rank_free)
    			{
    				if(i<RankingManager.Instance.ranking_arr.Count)
    				{
    					RankData data = RankingManager.Instance.ranking_arr[i];
    					if(user_id == data.userid)
    						item.GetComponent<RankingItemScript>().setValue(data.score, data.position+1, data.name, user_id);
    					else
    						item.GetComponent<RankingItemScript>().setValue(data.score, data.position+1, data.name);
    				}
    			}
    			else
    			{
    				if(i<RankingManager.Instance.rankingA_arr.Count)
    				{
    					RankData data = RankingManager.Instance.rankingA_arr[i];
    					if(user_id == data.userid)
    						item.GetComponent<RankingItemScript>().setValue(data.score, data.position+1, data.name, user_id);
    					else
    						item.GetComponent<RankingItemScript>().setValue(data.score, data.position+1, data.name);
    				}
    			}    			
    		}
    	}
    }
   
    public void resetRankData()
    {
    	for(int i=0; i<25; i++)
    	{
    		GameObject item = GameObject.Find("table_item (" + i.ToString("D2") + ")");
    		if (item != null)
    		{
    			   item.GetComponent<RankingItemScript>().setValue(0, (i+1), "----");   			
    		}
    	}
    	GameObject scrollView = GameObject.Find("Ranking_Scroll View");
		
		if(scrollView != null)
		{
			UIScrollView scrv = scrollView.GetComponent<UIScrollView>();
			scrv.ResetPosition();
		}
    }
	

	public void OnNameInputFocus()
	{
	}

	public void ShowNameInputPop()
	{
		name_input_pop.SetActive(true);
		name_button_disable.SetActive(true);
		keyboard = TouchScreenKeyboard.Open("Player", TouchScreenKeyboardType.Default, false ,false ,false ,false, "na");
	}

	public void OnQuitGameConfirm()
	{
		Application.Quit();
	}

	public void OnQuitGameCancel()
	{
		quit_popup.SetActive(false);
	}

	TouchScreenKeyboard keyboard;
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
    	{
			quit_popup.SetActive(true);
    	}

		if(keyboard != null)
		{
			if(keyboard.done && !keyboard.wasCanceled)
			{
				name_field.GetComponent<UILabel>().text = keyboard.text;
				OnNameInputChanged();
			}
		}
	}

	public void OnNameInputChanged()
	{
		// for null name
		Debug.Log("OnNameInputChanged ~");
		if(name_field.GetComponent<UILabel>().text.Length >=1)
		{
			name_button_disable.SetActive(false);
		}
		else
		{
			name_button_disable.SetActive(true);
		}     
	}

	public void OnKeyboardDone(){
		
		name_field.GetComponent<UILabel>().text = keyboard.text;
		OnNameInputChanged();
	}

	public void OnNameInputConfirmed()
	{
		Debug.Log("OnNameInputConfirmed ~");
		Debug.Log(name_field.GetComponent<UILabel>().text);
		loading_pop.SetActive(true);
		name_input_pop.SetActive(false);
		RankingManager.Instance.SetDisplayName(OnSetDisplayNameReply, name_field.GetComponent<UILabel>().text);

	}
	void OnSetDisplayNameReply(SNotification note)
	{
		Debug.Log("OnSetDisplayNameReply ~");
		//new user direct to free game
		if(RankingManager.Instance.is_new_user)
		{
			StartFreeGame();
		}
		else
			loading_pop.SetActive (false);
	}

	public void OnShowMenu()
	{
		menu_pop.SetActive(true);
	}

	public void OnCloseMenu()
	{
		menu_pop.SetActive(false);
	}


	IEnumerator showWelcomeMsg(int msg_type)
	{
		yield return new WaitForEndOfFrame();
		TweenPosition scale = welcome_pop.AddComponent<TweenPosition>();
		scale.from = new Vector3(0, 300, 0);
		scale.to = new Vector3(0, 0, 0);
		scale.duration = 0.45f;
		scale.delay = 0.5f;
		scale.style = UITweener.Style.Once;
		scale.method = UITweener.Method.EaseOut;
		EventDelegate.Add(scale.onFinished, onAnimationFinished);

		yield return new WaitForSeconds(3f);
		TweenPosition scale2 = welcome_pop.AddComponent<TweenPosition>();
		scale2.from = new Vector3(0, 0, 0);
		scale2.to = new Vector3(0, 300, 0);
		scale2.duration = 0.25f;
		scale2.delay = 0f;
		scale2.style = UITweener.Style.Once;
		EventDelegate.Add(scale2.onFinished, onAnimationFinished);


	} 

	public void onAnimationFinished()
	{
		Destroy(UITweener.current);
	}
	void OnCreateAccount(SNotification note)
	{
		Debug.Log("OnCreateAccount");
	}

	void OnRetrieveUserInfo(SNotification note)
	{
		Debug.Log("OnRetrieveUserInfo");
		Debug.Log("username = " + RankingManager.Instance.username);
	}

	public void OnClickStartFreeGame()
	{
		game_type_pop.SetActive(true);
	}

	public void OnClickCloseTypeMenu()
	{
		game_type_pop.SetActive(false);
	}

	public void StartFreeGame()
	{
		PuzzleGameManager.Instance.attack_mode = false;
		SceneManager.LoadScene("game_scene");
	}

	public void StartAttackGame()
	{
		PuzzleGameManager.Instance.attack_mode = true;
		SceneManager.LoadScene("game_scene");
	}
}
