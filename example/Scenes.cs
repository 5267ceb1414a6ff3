/*
 * Builds each scene's objects in code: Register maps three scene names to builders, which
 * Engine.Frame calls once a load has destroyed the earlier scene's unkept root objects. New makes
 * an object under an optional parent, and Label, Sprite and Hidden add a widget or deactivate it.
 * Each of these returns the object, so the calls nest. The builders then store the objects they
 * make in the public fields of the game's scripts.
 */
using UnityEngine;

/// <summary>
/// The engine's part: builds the objects of the game's scenes, wired as the scenes wire them.
/// Art is blank: sprites are names, clips are named empty clips.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These names must match the ones passed to SceneManager.LoadScene, as in Player.Start and
	/// GameScreen; registering a name again replaces its builder.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("logo_scene", Logo);
		Engine.RegisterScene("game_scene", Game);
		Engine.RegisterScene("screen_test", ScreenTest);
	}

	/// <summary>
	/// With no parent the object is a root, which a scene load destroys unless it is kept. The
	/// position is set after parenting, so it is relative to the parent.
	/// </summary>
	static GameObject New(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	static GameObject Label(GameObject go, string text)
	{
		go.AddComponent<UILabel>().text = text;
		return go;
	}

	static GameObject Sprite(GameObject go, string sprite)
	{
		go.AddComponent<UISprite>().spriteName = sprite;
		return go;
	}

	static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static void Logo()
	{
		// made once, then kept across scenes
		if (GameObject.Find("SoundObject") == null)
		{
			// SoundObject survives scene loads through DontDestroyOnLoad in
			// AudioSourceController.Awake, so on a return to logo_scene this check keeps a second
			// one from being made.
			AudioSourceController sound = New("SoundObject").AddComponent<AudioSourceController>();
			sound.bgm_clip = new AudioClip("bgm_title");
			// The names are listed in SoundName order, so menu_ok fills slot 0 for SOUND_MENU_OK
			// and gold_pig fills slot 5 for SOUND_GOLD_PIG. Together they take all six slots of an
			// array sized SOUND_MAX.
			string[] clips = { "menu_ok", "new_puzzle", "merge_small", "merge_big", "unlock", "gold_pig" };
			for (int i = 0; i < clips.Length; i++)
				sound.clips[i] = new AudioClip(clips[i]);
		}

		GameObject root = New("LogoScreen");
		LogoScreen logo = root.AddComponent<LogoScreen>();
		AudioClip click = new AudioClip("button_click");
		foreach (string button in new[] { "button_start", "button_ranking", "button_menu", "button_rate" })
			Sprite(New(button, root), button).AddComponent<buttonSoundScript>().clip = click;

		logo.welcome_pop = Label(New("welcome_pop", root, 0, 300), "Welcome!");
		logo.loading_pop = Hidden(Label(New("loading_pop", root), "Loading..."));
		logo.error_pop = Hidden(Label(New("error_pop", root), "Login error"));
		logo.update_popup = Hidden(Label(New("update_popup", root), "A new version is out: please update"));
		logo.quit_popup = Hidden(Label(New("quit_popup", root), "Quit the game?"));
		// Like the popups above, the mode chooser starts hidden, and its two buttons, which carry
		// no script here, are hidden with it.
		logo.game_type_pop = Hidden(New("game_type_pop", root));
		Sprite(New("button_free", logo.game_type_pop), "button_free");
		Sprite(New("button_attack", logo.game_type_pop), "button_attack");

		logo.menu_pop = Hidden(New("menu_pop", root));
		MenuPanelScript menu = logo.menu_pop.AddComponent<MenuPanelScript>();
		menu.button_sound_on = Sprite(New("button_sound_on", logo.menu_pop), "sound_on");
		menu.button_sound_off = Sprite(New("button_sound_off", logo.menu_pop), "sound_off");
		menu.button_bgm_on = Sprite(New("button_bgm_on", logo.menu_pop), "bgm_on");
		menu.button_bgm_off = Sprite(New("button_bgm_off", logo.menu_pop), "bgm_off");

		logo.name_input_pop = Hidden(New("name_input_pop", root));
		logo.name_field = Label(New("name_field", logo.name_input_pop), "");
		Sprite(New("name_button", logo.name_input_pop), "button_ok");
		logo.name_button_disable = Sprite(New("name_button_disable", logo.name_input_pop), "button_ok_disabled");

		logo.ranking_pop = Hidden(New("ranking_pop", root));
		logo.title_container = New("title_container", logo.ranking_pop);
		TitleContainerScript titles = logo.title_container.AddComponent<TitleContainerScript>();
		titles.free_title = Label(New("free_title", logo.title_container), "Free mode ranking");
		titles.time_title = Label(New("time_title", logo.title_container), "Time attack ranking");
		GameObject list = New("Ranking_Scroll View", logo.ranking_pop);
		list.AddComponent<UIScrollView>();
		// Builds 25 rows named table_item (00) to (24), 60 units apart going down: row 3 sits at y
		// = -180.
		for (int i = 0; i < 25; i++)
		{
			GameObject row = New("table_item (" + i.ToString("D2") + ")", list, 0, -60 * i);
			RankingItemScript item = row.AddComponent<RankingItemScript>();
			item.BG_cover = Sprite(New("BG_cover", row), "row_cover");
			item.icon_obj = Sprite(New("icon", row), "icon");
			item.Num_obj = Label(New("number", row), "");
			item.name_obj = Label(New("name", row), "");
			item.score_obj = Label(New("score", row), "");
		}
	}

	static void Game()
	{
		GameScreen game = New("GameScreen").AddComponent<GameScreen>();
		game.board = New("board");
		// GameScreen.Start copies this local position, (320, 900) under Panel_layer_FX, into
		// PuzzleGameManager.gold_pig_pos.
		game.gold_pig_obj = Sprite(New("gold_pig", New("Panel_layer_FX"), 320, 900), "Pig_10_New");
		game.score_label = Label(New("score_label", null, 100, 1000), "0");
		game.time_label = Label(New("time_label", null, 540, 1000), "");

		// the piece, off the board
		GameObject piece = Sprite(New("puzzle_prefabX", null, -1000, -1000), "Pig_01_New");
		// The template stays a root outside board, so GameScreen.move's search of board's children
		// never finds it. The pieces on the board are copies that NGUITools.AddChild puts under
		// board.
		Puzzle puzzle = piece.AddComponent<Puzzle>();
		for (int i = 1; i <= 10; i++)
		{
			GameObject pig = New("pig_" + i.ToString("D2"), piece);
			pig.AddComponent<Animator>();
			puzzle.sprite_arr.Add(pig);
		}
		Sprite(New("FX_effect", piece), "fx_effect");
		Sprite(New("FX_flash", piece), "fx_flash");
		Label(New("lock_step", Sprite(New("Lock_img", piece), "lock")), "");
		New("LockBockenParticle", piece).AddComponent<Animation>();
		game.puzzle_prefab = piece;

		// Only the parent is hidden, so the score_prefab template's ScorePrefab never runs while
		// the template itself stays active.
		GameObject prefabs = Hidden(New("prefabs"));
		game.score_prefab = Label(New("score_prefab", prefabs), "");
		game.score_prefab.AddComponent<ScorePrefab>();

		GameObject tutorial = Sprite(New("tutorial_box", null, 360, 640), "tutorial");
		tutorial.AddComponent<TutorialBoxScript>().button_skip = Sprite(New("button_skip", tutorial, 0, -300), "button_skip");
	}

	static void ScreenTest()
	{
		// Lays out 56 cells, 7 to a row, 80 units apart: i = 9 gives column 2 of row 1, at (160,
		// -80).
		GameObject table = New("Table_of_collider");
		for (int i = 0; i < 56; i++)
			New("b01 (" + i + ")", table, 80 * (i % 7), -80 * (i / 7)).AddComponent<GridData>();
		New("screen_test").AddComponent<screen_test>();
	}
}
