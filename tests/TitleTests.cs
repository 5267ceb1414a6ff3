/*
 * Starts the game as device "dev" and drives the title screen with the example's commands. It
 * reads popups through Logo, labels through Text, and printed lines through output. A test that
 * needs server players or title data writes playfab.json before Player.Start or Restart. Restart
 * runs the game again, with saved settings kept, so the second run meets an existing user.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// the title screen's jobs and the screen test, through the example's scenes and commands
public class TitleTests : Play
{
	/// <summary>
	/// Builds "score number name" for rows table_item (00), (01) and so on, with the index padded
	/// to two digits by D2.
	/// </summary>
	static string[] Rows(int count)
	{
		return Enumerable.Range(0, count).Select(i => "ranking_pop/Ranking_Scroll View/table_item (" + i.ToString("D2") + ")/")
			.Select(row => Text(row + "score") + " " + Text(row + "number") + " " + Text(row + "name")).ToArray();
	}

	[Fact]
	public void TheFirstRunLogsInAsNewAndAsksForAName_TheNextRunChecksTheVersion()
	{
		Player.Start("dev");
		Do("wait 0.4");
		// The loading popup shows at 0.4 s and is gone by 2 s, when the name popup shows with
		// confirm disabled.
		Assert.True(Logo.loading_pop.activeSelf);
		Do("wait 1.6");
		Assert.Contains("DisplayName = ", output.ToString());
		Assert.False(Logo.loading_pop.activeSelf);
		Assert.True(Logo.name_input_pop.activeSelf && Logo.name_button_disable.activeSelf);
		// The welcome popup sits at y 0 and has moved to 300 three seconds later.
		Assert.Equal(0, Logo.welcome_pop.transform.localPosition.y);
		Do("wait 3");
		Assert.Equal(300, Logo.welcome_pop.transform.localPosition.y);
		Assert.DoesNotContain("min_version", output.ToString());
		// The second run is an existing user: no name popup appears, and the minimum version is
		// read.
		Restart();
		Do("wait 2");
		Assert.False(Logo.name_input_pop.activeSelf);
		Assert.Contains("min_version", output.ToString());
	}

	[Fact]
	public void ANameEnablesConfirm_ConfirmingSavesItAndANewUserGoesToAFreeGame()
	{
		Player.Start("dev");
		// A "type" with no text leaves confirm disabled, and a name enables it.
		Do("wait 2", "type");
		Assert.True(Logo.name_button_disable.activeSelf);
		Do("type Bob");
		Assert.False(Logo.name_button_disable.activeSelf);
		// Set true first, so the test shows that confirming starts a free game.
		PuzzleGameManager.Instance.attack_mode = true;
		Do("call LogoScreen OnNameInputConfirmed", "wait 0.1");
		Assert.Contains("\"DisplayName\": \"Bob\"", File.ReadAllText("playfab.json"));
		Assert.Null(Logo);
		Assert.False(PuzzleGameManager.Instance.attack_mode);
	}

	[Fact]
	public void AnExistingUserIsAskedToUpdateOnlyBelowTheMinimumVersion()
	{
		// Against version 1.08 only 1.09 is above, and an equal minimum asks nothing.
		foreach (string min in new[] { "1.09", "1.08", "0.09" })
		{
			File.WriteAllText("playfab.json", "{\"TitleData\":{\"min_version\":\"" + min + "\"},\"Players\":[{\"PlayFabId\":\"P\",\"DeviceId\":\"dev\"}]}");
			Restart();
			Do("wait 2");
			Assert.Equal(min == "1.09", Logo.update_popup.activeSelf);
		}
	}

	[Fact]
	public void TheRankingShowsBothBoardsFromTheServer_PlacesThePlayer_AndCloses()
	{
		File.WriteAllText("playfab.json", "{\"Players\":[{\"PlayFabId\":\"B\",\"DisplayName\":\"Bea\",\"Statistics\":{\"score_normal\":1234}},"
			+ "{\"PlayFabId\":\"C\",\"DisplayName\":\"Cy\",\"Statistics\":{\"score_timeatk\":90}},"
			+ "{\"PlayFabId\":\"P\",\"DeviceId\":\"dev\",\"DisplayName\":\"Me\",\"Statistics\":{\"score_normal\":500}}]}");
		Player.Start("dev");
		Do("wait 2", "call LogoScreen OnShowRankingPop");
		// Scores print with a thousands separator, and an empty place shows 0 and "----".
		Assert.Equal(new[] { "1,234 1 Bea", "500 2 Me", "0 3 ----" }, Rows(3));
		Assert.Equal(new[] { 44f / 255, 88f / 255 }, Enumerable.Range(0, 2).Select(i => GameObject.Find("table_item (0" + i + ")/BG_cover").GetComponent<UISprite>().alpha));
		Do("call LogoScreen OnSwitchRankType");
		Assert.True(GameObject.Find("title_container/time_title") && !GameObject.Find("title_container/free_title"));
		// The time attack board lists only C, because the player has no score_timeatk.
		Assert.Equal(new[] { "90 1 Cy", "0 2 ----" }, Rows(2));
		Do("call LogoScreen OnSwitchRankType", "call LogoScreen OnClickTestGetRanking", "wait 1.5");
		// After the near ranking loads, the player's row shows "-" for its number.
		Assert.Equal("500 - Me", Rows(2)[1]);
		Do("call LogoScreen OnHideRankingPop");
		Assert.False(Logo.ranking_pop.activeSelf);
	}

	[Fact]
	public void TheMenuShowsTheSavedSoundSettings_TogglesSaveThemAndMute()
	{
		Player.Start("dev");
		Do("wait 2", "call LogoScreen OnShowMenu");
		Assert.True(GameObject.Find("button_sound_on") && GameObject.Find("button_bgm_on"));
		Do("call MenuPanelScript OnPressSound", "call MenuPanelScript OnPressBGM");
		// The two toggles mute the AudioSource on SoundObject. After Restart the menu shows both
		// off, so the choices were saved.
		Assert.True(GameObject.Find("SoundObject").GetComponent<AudioSource>().mute);
		Restart();
		Do("wait 2", "call LogoScreen OnShowMenu");
		Assert.True(GameObject.Find("button_sound_off") && GameObject.Find("button_bgm_off") && !GameObject.Find("button_sound_on"));
	}

	[Fact]
	public void TheGameTypeChoiceOpensClosesAndStartsATimeAttack()
	{
		Player.Start("dev");
		Do("wait 2", "call LogoScreen OnClickStartFreeGame");
		Assert.True(Logo.game_type_pop.activeSelf);
		Do("call LogoScreen OnClickCloseTypeMenu");
		Assert.False(Logo.game_type_pop.activeSelf);
		Do("call LogoScreen StartAttackGame");
		Assert.True(PuzzleGameManager.Instance.attack_mode);
		Assert.Null(Logo);
	}

	[Fact]
	public void TheBackButtonAsksBeforeQuitting()
	{
		Player.Start("dev");
		Do("key Escape");
		// Escape opens the quit popup. Cancel hides it, and confirm sets Engine.quit through
		// Application.Quit.
		Assert.True(Logo.quit_popup.activeSelf);
		Do("call LogoScreen OnQuitGameCancel");
		Assert.False(Logo.quit_popup.activeSelf);
		Do("call LogoScreen OnQuitGameConfirm");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void RatingOpensThisAppsStorePage()
	{
		Player.Start("dev");
		Do("wait 0.1", "call LogoScreen OpenAppStore");
		Assert.Contains("OpenURL http://play.google.com/store/apps/details?id=" + Application.identifier, output.ToString());
	}

	[Fact]
	public void AButtonPlaysItsClipUnlessSoundIsOff()
	{
		Player.Start("dev");
		Do("wait 2", "click button_start");
		// A click prints the button's clip, and once sound is off the same click prints none.
		Assert.Contains("[sound] button_click", output.ToString());
		Do("call LogoScreen OnShowMenu", "call MenuPanelScript OnPressSound");
		output.GetStringBuilder().Clear();
		Do("click button_start");
		Assert.DoesNotContain("[sound]", output.ToString());
	}

	[Fact]
	public void TheScreenTestLogsTwoCellsOfARowAndDropsAOneCellGesture()
	{
		Player.Start("dev");
		Do("load screen_test", "wait 0.1");
		GridData cell = GameObject.Find("Table_of_collider/b01 (17)").GetComponent<GridData>();
		// b01 (17) sits at row 2, column 3.
		Assert.Equal((2, 3), (cell.row, cell.col));
		// A press and release on the single cell b01 (3) logs nothing. Dragging from 17 to 15 logs
		// "<> 2 3>> 2 1" and ">> L", and from 15 to 16 logs "<> 2 1>> 2 2" and ">> R". A move to a
		// lower column gives L and a move to a higher one gives R.
		Do("call screen_test OnPress_ b01 (3)", "call screen_test OnRelease_ b01 (3)",
			"call screen_test OnDragStart_ b01 (17)", "call screen_test OnDragOver_ b01 (15)",
			"call screen_test OnPress_ b01 (15)", "call screen_test OnDragOver_ b01 (16)");
		string[] lines = output.ToString().Split('\n').Select(l => l.Trim()).ToArray();
		Assert.Equal(new[] { "<> 2 3>> 2 1", ">> L", "<> 2 1>> 2 2", ">> R" }, lines.Where(l => l.StartsWith("<>") || l.StartsWith(">>")));
	}
}
