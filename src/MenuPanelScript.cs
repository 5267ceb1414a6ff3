/*
 * Restores the sound-effect and background-music switches from stored user settings when the panel
 * starts, and caches the player name and normal high score for display. Each switch drives a pair
 * of on and off buttons, and every change sends both flags to the sound manager. The setMenu
 * methods only apply a state, while the toggle methods flip it and also save it under "s" or "b".
 */
using UnityEngine;

public class MenuPanelScript : MonoBehaviour {

	public GameObject button_sound_on;
	public GameObject button_sound_off;
	public GameObject button_bgm_on;
	public GameObject button_bgm_off;

	public int score;
	public string user_name;
	public string high_score_txt;
	public bool sound_ON = true, bgm_ON = true;
	// Use this for initialization
	void Start () {
		int value = 0;

		value = RankingManager.Instance.GetUserSetting("s");
		// Only a stored 1 turns the switch on; any other value, including 0, turns it off.
		if(value == 1)
		{
			setMenuSound(true);
		}
		else
		{
			setMenuSound(false);
		}

		value = RankingManager.Instance.GetUserSetting("b");
		if(value == 1)
		{
			setMenuBGM(true);
		}
		else
		{
			setMenuBGM(false);
		}

		user_name = RankingManager.Instance.username;
		score = RankingManager.Instance.highest_score_normal;
		high_score_txt = score.ToString();
	}

	// Update is called once per frame
	void Update () {
	    
	}

	/// <summary>
	/// Applies a state without writing it back to the user settings, so Start can restore a setting
	/// without saving it again.
	/// </summary>
	public void setMenuSound(bool is_on){
		if(is_on){
			sound_ON = true;
			button_sound_on.SetActive(sound_ON);
			button_sound_off.SetActive(!sound_ON);
		}
		else{
			sound_ON = false;
			button_sound_on.SetActive(sound_ON);
			button_sound_off.SetActive(!sound_ON);

		}
		// Both flags are sent together, so when Start calls this first, bgm_ON still holds its
		// earlier value until setMenuBGM runs.
		SoundManager.Instance.SetSystemSoundSetting(bgm_ON, sound_ON);
    }

	public void setMenuBGM(bool is_on){
		if(is_on){
			bgm_ON = true;
			button_bgm_on.SetActive(bgm_ON);
			button_bgm_off.SetActive(!bgm_ON);
		}
		else{
			bgm_ON = false;
			button_bgm_on.SetActive(bgm_ON);
			button_bgm_off.SetActive(!bgm_ON);
		}
		SoundManager.Instance.SetSystemSoundSetting(bgm_ON, sound_ON);
	}

	public void toggleSound(){
		sound_ON = !sound_ON;
		button_sound_on.SetActive(sound_ON);
		button_sound_off.SetActive(!sound_ON);
		// Saved as 1 or 0, which is what Start checks for.
		RankingManager.Instance.SetUserSetting("s", (sound_ON?1:0));
		SoundManager.Instance.SetSystemSoundSetting(bgm_ON, sound_ON);

	}

	public void toggleBGM(){
		bgm_ON = !bgm_ON;
		button_bgm_on.SetActive(bgm_ON);
		button_bgm_off.SetActive(!bgm_ON);
		RankingManager.Instance.SetUserSetting("b", (bgm_ON?1:0));
		SoundManager.Instance.SetSystemSoundSetting(bgm_ON, sound_ON);

	}

	public void OnPressSound()
	{
		toggleSound();
	}

	public void OnPressBGM()
	{
		toggleBGM();
	}

}
