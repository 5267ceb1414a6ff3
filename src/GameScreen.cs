/*
 * Keeps no board state of its own. Start resets PuzzleGameManager.Instance and spawns two pieces.
 * Each swipe goes through move, which has the manager process it, then destroys or moves the
 * Puzzle copies under board by the manager's deleted ids and buffer. It adds score pops from the
 * merge list, and only then calls processMergeScore and copyDataToP before spawning the next
 * piece.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// The game scene's controller: starts a game on PuzzleGameManager, turns each swipe into a move,
/// keeps the Puzzle pieces under board following its grid by UID, and posts the score once the game
/// is over (a full board with no merge, or the time limit in attack mode).
/// </summary>
public class GameScreen : MonoBehaviour {

	public GameObject board;
	public GameObject puzzle_prefab;
	public GameObject score_prefab;
	public GameObject score_label;
	public GameObject time_label;
	public GameObject gold_pig_obj;
	public float time_limit = 60f;

	Vector3 touch_start;
	bool is_game_over = false;

	void Start () {
		PuzzleGameManager.Instance.resetPuzzleArray();
		PuzzleGameManager.Instance.gold_pig_obj = gold_pig_obj;
		PuzzleGameManager.Instance.gold_pig_pos = gold_pig_obj.transform.localPosition;
		spawnPuzzle();
		spawnPuzzle();
		if (PuzzleGameManager.Instance.attack_mode)
		{
			PuzzleGameManager.Instance.startTimer();
		}
		updateLabels();
	}

	void Update () {
		// Once the game is over Update does nothing more, so gameOver runs only once and later
		// swipes are ignored.
		if (is_game_over)
			return;

		if (PuzzleGameManager.Instance.attack_mode)
		{
			updateLabels();
			// The time check comes before input, so a swipe released on the frame the time runs
			// out never moves.
			if (PuzzleGameManager.Instance.getTimer() >= time_limit)
			{
				gameOver();
				return;
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			touch_start = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp(0))
		{
			// the longer axis of the swipe decides; a tap moves nothing
			Vector3 d = Input.mousePosition - touch_start;
			// A tie on both axes counts as vertical: d = (50, -50) moves DOWN.
			if (Mathf.Abs(d.x) > Mathf.Abs(d.y))
				move(d.x > 0 ? MoveDirection.RIGHT : MoveDirection.LEFT);
			else if (d.y != 0)
				move(d.y > 0 ? MoveDirection.UP : MoveDirection.DOWN);
		}
	}

	void move(MoveDirection dir)
	{
		PuzzleGameManager pgm = PuzzleGameManager.Instance;
		bool has_match3_merge = false;
		if (!pgm.processMove(dir, ref has_match3_merge))
			return;

		foreach (Puzzle p in board.GetComponentsInChildren<Puzzle>())
		{
			int i = pgm.deleted_ids.IndexOf(p.UID);
			// delete_delay is indexed in step with deleted_ids; a delay of 999 selects
			// delayFakeDestroy instead of delayDestroy.
			if (i >= 0 && pgm.delete_delay[i] == 999)
				p.delayFakeDestroy(pgm.delete_delay[i]);
			else if (i >= 0)
				p.delayDestroy(pgm.delete_delay[i]);
			else
				foreach (pUnit u in pgm.buffer)
					if (u.UID == p.UID)
						p.delayMoveNType(u.x, u.y, u.value, u.isMatch3);
		}
		foreach (UnitMergeRecord r in pgm.merge_list)
		{
			pUnit u = pgm.getPuzzleBufferByUID(r.UID);
			ScorePrefab s = NGUITools.AddChild(board, score_prefab).GetComponent<ScorePrefab>();
			s.start_value = r.point;
			s.start_pos = puzzle_prefab.GetComponent<Puzzle>().getPos(u.x, u.y);
		}

		pgm.processMergeScore();
		pgm.copyDataToP();
		// A match-3 merge plays merge_Big ahead of anything else; otherwise any merge plays merge,
		// and a plain move plays move.
		SoundManager.Instance.playSoundFXEvent(has_match3_merge ? "merge_Big" : (pgm.merge_list.Count > 0 ? "merge" : "move"));
		spawnPuzzle();
		updateLabels();

		// Checked after the spawn, so the new piece counts toward a full board.
		if (pgm.IsFull() && !pgm.hasPossibleMerge())
			gameOver();
	}

	void spawnPuzzle()
	{
		UnitSlot slot = PuzzleGameManager.Instance.randomGenerate();
		// A negative x means no slot was given, and nothing is spawned.
		if (slot.x < 0)
			return;

		Puzzle p = NGUITools.AddChild(board, puzzle_prefab).GetComponent<Puzzle>();
		p.UID = slot.UID;
		p.puzzle_value = slot.init_value;
		p.lock_step = PuzzleGameManager.Instance.p_list[slot.x, slot.y].lock_step;
		p.setPosition(slot.x, slot.y);
		p.playShowUpAnimtion();
		SoundManager.Instance.playSoundFXEvent("new_puzzle");
	}

	void updateLabels()
	{
		score_label.GetComponent<UILabel>().text = PuzzleGameManager.Instance.getScore().ToString();
		if (PuzzleGameManager.Instance.attack_mode)
			time_label.GetComponent<UILabel>().text = Mathf.CeilToInt(time_limit - Mathf.Min(time_limit, PuzzleGameManager.Instance.getTimer())).ToString();
	}

	void gameOver()
	{
		is_game_over = true;
		PuzzleGameManager.Instance.stopTimer();
		RankingManager.Instance.OnPostScore(OnPostScoreReply, PuzzleGameManager.Instance.attack_mode, PuzzleGameManager.Instance.getScore());
	}

	void OnPostScoreReply(SNotification note)
	{
		StartCoroutine(delayBackToTitle());
	}

	IEnumerator delayBackToTitle()
	{
		yield return new WaitForSeconds(PuzzleGameManager.Instance.DELAY_FOR_GAMEOVER_RANKING_TIME);
		SceneManager.LoadScene("logo_scene");
	}
}
