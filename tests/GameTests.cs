/*
 * Plays the game screen through the example's commands and checks that the pieces under "board"
 * mirror PuzzleGameManager's board. StartGame must run first, because Arrange and Pieces look up
 * "board" and "puzzle_prefabX" in the scene it loads. Arrange overwrites the model and builds a
 * matching piece for each unit, with a shared UID. AssertViewFollowsModel pairs units and pieces
 * by UID and compares value, position and lock count. Sounds are checked as "[sound]" lines in the
 * captured output, which a test clears before the step it watches.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// the game screen's jobs, through the example's game_scene and commands
public class GameTests : Play
{
	PuzzleGameManager pgm => PuzzleGameManager.Instance;
	/// <summary>
	/// Incremented before each use, so arranged pieces get 1001, 1002 and so on, each ID shared by
	/// a pUnit and its Puzzle.
	/// </summary>
	int uid = 1000;

	static Puzzle[] Pieces
	{
		// Only pieces in active objects are listed, since includeInactive is left false.
		get { return GameObject.Find("board").GetComponentsInChildren<Puzzle>(); }
	}

	static void StartGame(string how)
	{
		Player.Start("dev");
		Do("wait 2", "call LogoScreen " + how, "wait 0.5");
	}

	// an empty board, then pieces put as GameScreen puts them
	void Arrange(params (int x, int y, int value, int lock_step)[] cells)
	{
		pgm.resetPuzzleArray();
		foreach (Puzzle p in Pieces)
			Object.Destroy(p.gameObject);
		foreach ((int x, int y, int value, int lock_step) in cells)
		{
			// Countdown, the fifth argument, is fixed at 0, so arranged units never start with
			// one.
			pgm.p_list[x, y] = new pUnit(++uid, value, x, y, 0, lock_step);
			Puzzle p = NGUITools.AddChild(GameObject.Find("board"), GameObject.Find("puzzle_prefabX")).GetComponent<Puzzle>();
			p.UID = uid;
			p.puzzle_value = value;
			p.lock_step = lock_step;
			p.setPosition(x, y);
		}
		// Destroy takes effect only at the end of a frame, so this wait lets the old pieces leave
		// before Pieces is read.
		Do("wait 0.1");
	}

	// each piece in its cell, with its value and lock count
	void AssertViewFollowsModel()
	{
		Puzzle prefab = GameObject.Find("puzzle_prefabX").GetComponent<Puzzle>();
		// Each side becomes one "UID value position lock" string per unit, ordered by UID. Empty
		// cells (value 0) are left out. A piece whose lock sprite is hidden counts as lock 0, so
		// the model's lock_step must be 0 there too.
		Assert.Equal(pgm.p_list.Cast<pUnit>().Where(u => u.value > 0).OrderBy(u => u.UID).Select(u => u.UID + " " + u.value + " " + prefab.getPos(u.x, u.y) + " " + u.lock_step),
			Pieces.OrderBy(p => p.UID).Select(p => p.UID + " " + p.puzzle_value + " " + p.transform.localPosition + " " + (p._sprite_lock.activeSelf ? p._sprite_lock.GetComponentInChildren<UILabel>().text : "0")));
	}

	[Fact]
	public void AFreeGameMovesMergesAndSpawnsAsTheBoardSays()
	{
		StartGame("StartFreeGame");
		Assert.NotNull(Object.FindObjectOfType(typeof(GameScreen)));
		Assert.Equal(2, Pieces.Length);
		string[] swipes = { "left", "down", "right", "up" };
		string points = null;
		for (int i = 0; i < 40; i++)
		{
			Do("swipe " + swipes[i % 4]);
			// Read right after the swipe, before the wait. Only the first merge's point is
			// compared with the floating score label.
			string merged = pgm.merge_list.Count > 0 ? pgm.merge_list[0].point.ToString() : null;
			Do("wait 0.5");
			if (points == null && merged != null)
				Assert.Equal(points = merged, Text("board/score_prefab(Clone)"));
			AssertViewFollowsModel();
			Assert.Equal(pgm.getScore().ToString(), Text("score_label"));
		}
		Assert.NotNull(points);
		Do("wait 2");
		// Two seconds later the floating score label is gone.
		Assert.Null(GameObject.Find("board/score_prefab(Clone)"));
	}

	[Fact]
	public void MergesUnlocksAndTheGoldPigSoundAndShow_ALockPigComesPastTheThreshold()
	{
		StartGame("StartFreeGame");
		Assert.Contains("[sound] new_puzzle", output.ToString());
		// Row 0 holds three 8s, a triple. Row 2 has two 512s at x 3 and 4, whose merge reaches
		// 1024. Column 0 has two 4s at y 3 and 4. The cells (3,1) and (4,1) are locked, with
		// counts 1 and 3.
		Arrange((0, 0, 8, 0), (1, 0, 8, 0), (2, 0, 8, 0), (3, 1, 2, 1), (4, 1, 4, 3), (3, 2, 512, 0), (4, 2, 512, 0), (0, 3, 4, 0), (0, 4, 4, 0));
		output.GetStringBuilder().Clear();
		Do("swipe left", "wait 1.5");
		AssertViewFollowsModel();
		foreach (string clip in new[] { "merge_big", "unlock", "gold_pig", "new_puzzle" })
			Assert.Contains("[sound] " + clip, output.ToString());
		// The 1024 piece leaves the board and shows under Panel_layer_FX.
		Puzzle gold = GameObject.Find("Panel_layer_FX/puzzle_prefabX(Clone)").GetComponent<Puzzle>();
		Assert.Equal("1024 (320.0, 900.0, 0.0)", gold.puzzle_value + " " + gold.transform.localPosition);
		Do("swipe down", "wait 0.5");
		Assert.Contains("[sound] merge_small", output.ToString());
		string[] swipes = { "up", "right", "down", "left" };
		// Swipes cycle up, right, down and left until some piece has lock count 5, at most 40
		// times.
		for (int i = 0; i < 40 && !Pieces.Any(p => p.lock_step == 5); i++)
			Do("swipe " + swipes[i % 4], "wait 0.5");
		AssertViewFollowsModel();
		Assert.Contains(Pieces, p => p._sprite_lock.activeSelf && p._sprite_lock.GetComponentInChildren<UILabel>().text == "5");
	}

	[Fact]
	public void WithSoundOffTheGamePlaysNoEffects()
	{
		Player.Start("dev");
		Do("wait 2", "call LogoScreen OnShowMenu", "call MenuPanelScript OnPressSound");
		output.GetStringBuilder().Clear();
		Do("call LogoScreen StartFreeGame", "wait 0.5", "swipe left", "swipe down", "swipe right", "wait 0.5");
		Assert.DoesNotContain("[sound]", output.ToString());
	}

	[Fact]
	public void AFullBoardWithoutMergesEndsTheGame_PostsTheScore_AndReturnsToTheTitle()
	{
		StartGame("StartFreeGame");
		// Cell i sits at (i % 5, i / 5) and holds 8 on even rows or 32 on odd rows, doubled on odd
		// x. Row 0 reads 8 16 8 16 8 and row 1 reads 32 64 32 64 32, so no two neighbours match,
		// and (4,4) stays empty.
		Arrange(Enumerable.Range(0, 24).Select(i => (i % 5, i / 5, (i / 5 % 2 == 0 ? 8 : 32) << (i % 5 % 2), 0)).ToArray());
		// A 300-point merge is scored by hand, so the score that will be posted is known.
		pgm.merge_list.Add(new UnitMergeRecord { point = 300 });
		pgm.processMergeScore();
		Do("swipe right");
		Assert.True(pgm.IsFull());
		Do("wait 2");
		Assert.Null(Logo);
		Do("wait 0.6");
		Assert.Equal(300, RankingManager.Instance.highest_score_normal);
		Do("call LogoScreen OnShowRankingPop");
		Assert.Equal("300", Text("table_item (00)/score"));
	}

	[Fact]
	public void ATimeAttackEndsAtItsTimeLimitAndTheNextOneLastsItsFullTimeToo()
	{
		StartGame("StartAttackGame");
		Do("wait 30");
		// The label reads about 30 after 30 s and about 50 ten seconds into the next game, so both
		// games count down from the same length.
		Assert.InRange(int.Parse(Text("time_label")), 29, 31);
		Do("wait 31");
		Assert.Contains("score_timeatk", File.ReadAllText("playfab.json"));
		Do("wait 3", "call LogoScreen StartAttackGame", "wait 10");
		Assert.NotNull(Object.FindObjectOfType(typeof(GameScreen)));
		Assert.InRange(int.Parse(Text("time_label")), 49, 51);
	}

	[Fact]
	public void TheTutorialsSkipButtonAppearsAfterFiveSeconds()
	{
		StartGame("StartFreeGame");
		Do("wait 4");
		// The skip button is absent at 4 s and present at 5 s.
		Assert.Null(GameObject.Find("tutorial_box/button_skip"));
		Do("wait 1");
		Assert.NotNull(GameObject.Find("tutorial_box/button_skip"));
	}
}
