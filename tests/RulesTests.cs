/*
 * Checks the board rules on PuzzleGameManager directly, and RankingManager's notifications, login
 * and rankings. A board test fills p_list through Put. processMove then writes the result into
 * buffer, along with merge_list, deleted_ids and delete_delay, and reports whether anything
 * changed. copyDataToP copies buffer back into p_list, which the next move reads, and
 * processMergeScore turns merge_list into score. Ranking tests pass a callback through Reply, with
 * server data taken from playfab.json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayFab;
using UnityEngine;
using Xunit;

// the rules the jobs rest on, through PuzzleGameManager
public class BoardTests : World
{
	PuzzleGameManager pgm => PuzzleGameManager.Instance;
	int uid = 100;

	/// <summary>
	/// pUnit takes countdown before lock_step, the reverse of Put's optional arguments. The new UID
	/// is returned so a test can find the unit after a move.
	/// </summary>
	int Put(int x, int y, int value, int lock_step = 0, int countdown = 0)
	{
		pgm.p_list[x, y] = new pUnit(++uid, value, x, y, countdown, lock_step);
		return uid;
	}

	void Fill()
	{
		// A checkerboard of 2s and 4s, where (x + y) even gives 2, so the board is full and no two
		// neighbours are equal.
		for (int x = 0; x < 5; x++)
			for (int y = 0; y < 5; y++)
				Put(x, y, (x + y) % 2 == 0 ? 2 : 4);
	}

	[Fact]
	public void APairMergesIntoTheTileFarthestFromTheWall_TenTimesWhenBoosted()
	{
		int a = Put(0, 0, 2), b = Put(1, 0, 2);
		int c = Put(0, 1, 4, 0, 3), d = Put(1, 1, 4);
		bool m3 = true;
		// m3 goes in true and comes back false, since neither row holds three equal tiles.
		Assert.True(pgm.processMove(MoveDirection.LEFT, ref m3));
		Assert.False(m3);
		Assert.Equal(new[] { a, c }, pgm.deleted_ids);
		// Each pair survives in the tile at x 1, farther from the left wall, and the tiles at x 0
		// are deleted.
		Assert.Equal((b, 4, d, 8), (pgm.buffer[0, 0].UID, pgm.buffer[0, 0].value, pgm.buffer[0, 1].UID, pgm.buffer[0, 1].value));
		// The points fit result × 5. 2+2 gives 4 and 20 points. 4+4 gives 8 and 40, times ten
		// because c had countdown 3, so 400, and the score becomes 420.
		Assert.Equal(new[] { 20, 400 }, pgm.merge_list.Select(r => r.point));
		pgm.processMergeScore();
		Assert.Equal(420, pgm.getScore());
	}

	[Fact]
	public void ATripleScoresHalfAgainAndOpensABoostWindowThatFallsEachMove()
	{
		Put(0, 0, 8); Put(1, 0, 8);
		int s = Put(2, 0, 8);
		Put(0, 1, 8, 0, 2); Put(1, 1, 8); Put(2, 1, 8);
		bool m3 = false;
		pgm.processMove(MoveDirection.LEFT, ref m3);
		Assert.True(m3);
		pUnit u = pgm.buffer[0, 0];
		// The triple keeps the third tile's UID at (0,0), with value 16 and countdown 5.
		Assert.Equal((s, 16, true, 5), (u.UID, u.value, u.isMatch3, u.countdown));
		// 16 × 5 = 80, and half again makes 120. The second row starts with countdown 2, so it
		// scores ten times that, 1200.
		Assert.Equal(new[] { 120, 1200 }, pgm.merge_list.Select(r => r.point));
		pgm.copyDataToP();
		pgm.processMove(MoveDirection.RIGHT, ref m3);
		// After the copy, moving right carries s to x 4 and drops its countdown from 5 to 4.
		Assert.Equal((s, 4), (pgm.buffer[4, 0].UID, pgm.buffer[4, 0].countdown));
	}

	[Fact]
	public void FourEqualTilesMergeAsTwoPairs()
	{
		for (int x = 0; x < 4; x++)
			Put(x, 0, 2);
		bool m3 = true;
		pgm.processMove(MoveDirection.RIGHT, ref m3);
		pgm.copyDataToP();
		Assert.False(m3);
		// The four 2s form two pairs from the wall inward, not a triple plus a single, and leave
		// two 4s at the right.
		Assert.Equal(new[] { 0, 0, 0, 4, 4 }, Enumerable.Range(0, 5).Select(x => pgm.p_list[x, 0].value));
	}

	[Fact]
	public void ALockedTileDoesNotMergeAndItsCountFalls_AMoveThatChangesNothingIsNone()
	{
		Put(0, 0, 2, 3); Put(1, 0, 2);
		bool m3 = false;
		// The locked 2 is already at the wall and the free 2 cannot merge with it, so moving left
		// changes nothing and reports false.
		Assert.False(pgm.processMove(MoveDirection.LEFT, ref m3));
		Assert.True(pgm.processMove(MoveDirection.RIGHT, ref m3));
		Assert.Empty(pgm.merge_list);
		// Both tiles slide without merging. The lock falls from 3 to 2 on this one move, because
		// the failed left move left p_list as it was.
		Assert.Equal((2, 2, 2, 0), (pgm.buffer[3, 0].value, pgm.buffer[3, 0].lock_step, pgm.buffer[4, 0].value, pgm.buffer[4, 0].lock_step));
	}

	[Fact]
	public void AMergeReaching1024IsQueuedWithDelay999AndLeavesTheBoard()
	{
		Put(0, 0, 512);
		int s = Put(1, 0, 512);
		bool m3 = false;
		pgm.processMove(MoveDirection.LEFT, ref m3);
		// delete_delay runs parallel to deleted_ids, so the surviving tile's index finds its
		// delay.
		Assert.Equal(999f, pgm.delete_delay[pgm.deleted_ids.IndexOf(s)]);
		pgm.copyDataToP();
		// After copying, the merged 1024 leaves (0,0) empty with UID 0.
		Assert.Equal((0, 0), (pgm.p_list[0, 0].value, pgm.p_list[0, 0].UID));
	}

	[Fact]
	public void RandomGenerateGivesALockPigFirstThenAForcedValueThenThePeriodicFour()
	{
		UnitSlot pig = pgm.randomGenerate(-999);
		// An argument of -999 gives a locked unit of value 2 with lock count 5.
		Assert.Equal((true, 2, 5), (pig.isLock, pig.init_value, pgm.p_list[pig.x, pig.y].lock_step));
		Assert.Equal(8, pgm.randomGenerate(8).init_value);
		// A requested 8 comes back as 8, but a requested 1024 comes back as 4.
		Assert.Equal(4, pgm.randomGenerate(1024).init_value);
		// With no argument, the next three give 2, 2 and 4.
		Assert.Equal(new[] { 2, 2, 4 }, new[] { pgm.randomGenerate(), pgm.randomGenerate(), pgm.randomGenerate() }.Select(u => u.init_value));
		// Four more calls with 8 give no lock. Once processMergeScore adds a 2000-point merge, the
		// next call gives a locked unit.
		for (int i = 16; i < 20; i++)
			Assert.False(pgm.randomGenerate(8).isLock);
		pgm.merge_list.Add(new UnitMergeRecord { point = 2000 });
		pgm.processMergeScore();
		Assert.True(pgm.randomGenerate(8).isLock);
	}

	[Fact]
	public void PossibleCaseEliminateDropsCellsInLineWithTheSameValue_UnlessThatDropsAll()
	{
		Put(0, 0, 2);
		List<UnitSlot> kept = pgm.possibleCaseEliminate(new List<UnitSlot> { new UnitSlot(0, 3), new UnitSlot(3, 3), new UnitSlot(3, 0) }, 2);
		// The 2 at (0,0) shares a column with (0,3) and a row with (3,0), so only (3,3) remains. A
		// lone candidate in line is kept rather than leaving none.
		Assert.Equal((3, 3), (kept.Single().x, kept.Single().y));
		Assert.Single(pgm.possibleCaseEliminate(new List<UnitSlot> { new UnitSlot(0, 3) }, 2));
	}

	[Fact]
	public void AFullBoardHasAMergeOnlyBetweenEqualUnlockedNeighbours_GapsSkipped()
	{
		Fill();
		Assert.True(pgm.IsFull());
		Assert.False(pgm.hasPossibleMerge());
		// A full board gives x -1 for the new unit.
		Assert.Equal(-1, pgm.randomGenerate().x);
		Put(1, 0, 2, 1);
		// A locked 2 among unlocked 2s offers no merge. Once unlocked, it matches its neighbours;
		// once emptied, (0,0) and (2,0), both 2, face each other across the gap.
		Assert.False(pgm.hasPossibleMerge());
		Put(1, 0, 2);
		Assert.True(pgm.hasPossibleMerge());
		pgm.p_list[1, 0] = new pUnit();
		Assert.False(pgm.IsFull());
		Assert.True(pgm.hasPossibleMerge());
	}

	[Fact]
	public void AContinueClearsSevenRandomTiles()
	{
		Fill();
		Assert.Equal(7, pgm.createDeleteIDSForContinue());
		Assert.All(pgm.deleted_ids_continue, id => Assert.Null(id == 0 ? null : pgm.getPuzzleByUID(id)));
		// The test accepts 6 or 7 empty cells afterwards and passes over IDs of 0.
		Assert.InRange(pgm.p_list.Cast<pUnit>().Count(u => u.value == 0), 6, 7);
	}
}

// the rules the jobs rest on, through RankingManager and the PlayFab stand-in
public class RankingTests : World
{
	/// <summary>
	/// The callback keeps userInfo as a string. The engine then runs for the given seconds, and
	/// null comes back if nothing replied in that time.
	/// </summary>
	public static string Reply(Action<OnSNotificationDelegate> call, float seconds = 1)
	{
		string reply = null;
		call(n => reply = (string)n.userInfo);
		Engine.Run(seconds);
		return reply;
	}

	[Fact]
	public void ANotificationReachesItsSlotOnceAndFreesIt()
	{
		RankingManager rm = RankingManager.Instance;
		List<string> heard = new List<string>();
		// Listeners take the lowest free slot, 0 and then 1. A post to slot 0 reaches its listener
		// once and frees the slot, so the second post is heard by no one and the next listener
		// gets 0 again.
		Assert.Equal(0, rm.addListener(n => heard.Add(n.type + ":" + n.userInfo)));
		Assert.Equal(1, rm.addListener(n => heard.Add("other")));
		rm.postDeleteNotification(0, "x");
		rm.postDeleteNotification(0, "again");
		Assert.Equal(new[] { "0:x" }, heard);
		Assert.Equal(0, rm.addListener(n => { }));
	}

	[Fact]
	public void LoginRepliesTwoForANewDeviceAndOneAfter()
	{
		// A device with no account gets "2", and its PlayFabID is saved under "uid". The same
		// device then gets "1".
		Assert.Equal("2", Reply(RankingManager.Instance.OnUserLogin));
		Assert.Equal(RankingManager.Instance.PlayFabID, PlayerPrefs.GetString("uid"));
		Assert.Equal("1", Reply(RankingManager.Instance.OnUserLogin));
		Assert.False(RankingManager.Instance.is_new_user);
	}

	[Fact]
	public void LoginTimesOutWithMinusOneWhereNoRequestGoesOut()
	{
		// On WindowsPlayer no reply comes by 9.5 s, "-1" comes by 10.5 s, and no client is logged
		// in.
		Application.platform = RuntimePlatform.WindowsPlayer;
		string reply = null;
		RankingManager.Instance.OnUserLogin(n => reply = (string)n.userInfo);
		Engine.Run(9.5f);
		Assert.Null(reply);
		Engine.Run(1);
		Assert.Equal("-1", reply);
		Assert.False(PlayFabClientAPI.IsClientLoggedIn());

		// a login that answers does not end the timeout of another one still waiting
		string stalled = null;
		RankingManager.Instance.OnUserLogin(n => stalled = (string)n.userInfo);
		// One frame starts the stalled login before the platform switches back, so it is still
		// waiting while the next login answers.
		Engine.Frame();
		Application.platform = RuntimePlatform.Android;
		Assert.Equal("2", Reply(RankingManager.Instance.OnUserLogin));
		Engine.Run(10);
		Assert.Equal("-1", stalled);
	}

	[Fact]
	public void ScoresRankHighestFirst_TheNearRankingKeepsThePlayerBelowOrSortsItIn()
	{
		File.WriteAllText("playfab.json", "{\"Players\":[{\"PlayFabId\":\"B\",\"Statistics\":{\"score_normal\":500}},{\"PlayFabId\":\"C\",\"Statistics\":{\"score_normal\":400}}]}");
		RankingManager rm = RankingManager.Instance;
		// Posting before any login replies "0".
		Assert.Equal("0", Reply(c => rm.OnPostScore(c, false, 100)));
		Reply(rm.OnUserLogin);
		Assert.Equal("1", Reply(c => rm.OnPostScore(c, false, 100)));
		Assert.Equal("1", Reply(c => rm.OnGetRanking(c, false)));
		// Highest first, with positions counted from 0 and the player's 100 last.
		Assert.Equal(new[] { "B:500:0", "C:400:1", rm.PlayFabID + ":100:2" }, rm.ranking_arr.Select(r => r.userid + ":" + r.score + ":" + r.position));
		Assert.Equal("1", Reply(c => rm.OnGetNearRanking(c, false), 1.5f));
		// In the near ranking the player, below the others, keeps position 999.
		Assert.Equal(new[] { 0, 1, 999 }, rm.ranking_arr.Select(r => r.position));
		Reply(c => rm.OnPostScore(c, false, 450));
		Reply(c => rm.OnGetNearRanking(c, false), 1.5f);
		// At 450 the player sorts in between B and C, with positions 0 to 2.
		Assert.Equal(new[] { "B:0", rm.PlayFabID + ":1", "C:2" }, rm.ranking_arr.Select(r => r.userid + ":" + r.position));
	}
}
