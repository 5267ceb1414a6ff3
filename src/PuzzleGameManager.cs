/*
 * Runs the board logic of a 5×5 merge game as a singleton that is created on first access and kept
 * across scene loads. processMove slides and merges every row or column of p_list into buffer.
 * While doing so it records which UIDs are removed, their removal delays and the points each merge
 * earns; buffer only reaches p_list through copyDataToP, and the points only reach the score
 * through processMergeScore. randomGenerate places a new piece with an ever-growing UID in an
 * empty cell, preferring cells whose lines don't end in the same value. Score, step and timer
 * counters accumulate until resetPuzzleArray.
 */
using System;
using UnityEngine;

using System.Collections.Generic;

public class PuzzleGameManager : MonoBehaviour {
	
	public float		GOLD_PIG_FAKE_DELAY_TIME = 0.45f;
	public float        DELAY_FOR_GAMEOVER_RANKING_TIME = 2.5f;

	/// <summary>
	/// Pieces whose value reaches this are listed for removal by processMove and dropped by
	/// copyDataToP; a forced generation value at or above it becomes 4.
	/// </summary>
	public int MAX_PUZZLE_PTS = 1024;

	public bool top_gold_pig_ready = false;

	public GameObject top_gold_pig = null;


/// <summary>
/// Countdown given to the piece a triple merge leaves; while it is above zero, any merge involving
/// that piece scores ten times.
/// </summary>
private	const int 	_BOOST_LENGTH = 5;

	// to fit dictionary game logic, the init index must be gt 8
private	const int 	INIT_IDX = 10;

	/// <summary>
	/// Both grids are indexed [x,y] with x and y from 0 to 4, and a cell with value 0 and UID 0 is
	/// empty; buffer holds the board a move produces until copyDataToP copies it back.
	/// </summary>
	public pUnit[,] p_list = new pUnit[5,5];
	public pUnit[,] buffer = new pUnit[5,5];

	/// <summary>
	/// Parallel with delete_delay: each UID removed by the current move has its delay at the same
	/// index, and a delay of 999 marks a piece that reached MAX_PUZZLE_PTS.
	/// </summary>
	public List<int> deleted_ids = new List<int>(); 
	public List<float> delete_delay = new List<float>();

	/// <summary>
	/// Next UID to hand out; resetPuzzleArray leaves it alone, so UIDs keep growing across games
	/// and never collide with the empty-cell UID 0.
	/// </summary>
	private	int cur_index = INIT_IDX;
	private	static PuzzleGameManager mInstance = null;
	
	public Vector3	gold_pig_pos;
	public GameObject gold_pig_obj;

	public bool	is_small_screen = false;

	/// <summary>
	/// UIDs removed by the last createDeleteIDSForContinue call, kept until its next call.
	/// </summary>
	public List<int> deleted_ids_continue = new List<int>(); 
	
	/// <summary>
	/// Points earned by each merge of the current move, keyed by the surviving piece's UID;
	/// processMove clears it before filling it.
	/// </summary>
	public List<UnitMergeRecord> merge_list = new List<UnitMergeRecord>();
	/// <summary>
	/// Maps a piece value to its base merge points, ten times the value, for 2 through 1024.
	/// </summary>
	private Dictionary<int,int>	merge_point_map = new Dictionary<int, int>(); 

	private int game_score = 0;
	private int game_steps = 0;
	private int delete_count = 0;

	/// <summary>
	/// Moves that changed the board without a triple merge since the last triple; pair merges don't
	/// reset it.
	/// </summary>
	private int no_delete_steps = 0;
	
	private bool is_timer_enable = false;
	private float play_time = 0;

	public bool attack_mode = false;

	/// <summary>
	/// Points gained in the current block of five moves; processMergeScore zeroes it whenever the
	/// step count is a positive multiple of five.
	/// </summary>
	private int stat_5step_score = 0;
	
/// <summary>
/// AddComponent in Instance runs this, so the point map is filled before any move. The Count guard
/// keeps a second Awake from adding the keys again, which Dictionary.Add would reject with an
/// exception.
/// </summary>
void Awake()
{
	DontDestroyOnLoad(this);
	if( merge_point_map.Count == 0)
	{	
			merge_point_map.Add(2,20);
			merge_point_map.Add(4,40);
			merge_point_map.Add(8,80);
			merge_point_map.Add(16,160);
			merge_point_map.Add(32,320);
			merge_point_map.Add(64,640);
			merge_point_map.Add(128,1280);
			merge_point_map.Add(256,2560);
			merge_point_map.Add(512,5120);
			merge_point_map.Add(1024,10240);
	}
}

	/// <summary>
	/// Number of distinct UIDs createDeleteIDSForContinue gathers before it stops.
	/// </summary>
	const int _CONTINUE_DEL_LIMIT = 7;

	const int _CONTINUE_DELETE_COUNT = 8;

	public static PuzzleGameManager Instance
	{
		get
		{
			// The first access builds a new GameObject carrying this component and fills both
			// grids with empty units, so p_list and buffer hold real objects before any other
			// call.
			if( mInstance == null )
			{
				GameObject g = new GameObject("PuzzleGameManager");
				mInstance = g.AddComponent<PuzzleGameManager>();
				mInstance.resetPuzzleArray();
			}
			
			return mInstance;
		}
	}

	// Update is called once per frame
	void Update () {
		// play_time grows by frame time only between startTimer and stopTimer; resetPuzzleArray
		// zeroes it without stopping the timer.
		if( is_timer_enable)
		{
			play_time += Time.deltaTime;
		}
	}
	
	public void startTimer()
	{
		is_timer_enable = true;
	}
	
	public void stopTimer()
	{
		is_timer_enable = false;
	}
	
	public float getTimer()
	{
		return play_time;
	}
	
	public int getNoDeleteStep()
	{
		return no_delete_steps;
	}
	
	public void resetNoDeleteStep()
	{
		no_delete_steps = 0;
	}
	
	public void debugPrint()
	{
		string content = string.Empty;
		
		// Rows print from y=4 down to 0, so the row that UP moves toward comes first; empty cells
		// print as "-".
		for( int j = 4 ; j>=0 ; j-- )
		{
			content += debugPrintHelper(p_list[0,j].value) +" "+
				debugPrintHelper(p_list[1,j].value) +" "+
					debugPrintHelper(p_list[2,j].value) +" "+ 
					debugPrintHelper(p_list[3,j].value) +" "+
					debugPrintHelper(p_list[4,j].value);
			
			content += "\n";
		}
		
		Debug.Log(content);
	}

	#region public methods

	public void debugPrintBuffer()
	{
		string content = string.Empty;
		
		for( int j = 4 ; j>=0 ; j-- )
		{
			content += debugPrintHelper(buffer[0,j].value) +" "+
				debugPrintHelper(buffer[1,j].value) +" "+
					debugPrintHelper(buffer[2,j].value) +" "+ 
					debugPrintHelper(buffer[3,j].value) +" "+
					debugPrintHelper(buffer[4,j].value);
			
			content += "\n";
		}
		
		Debug.Log(content);
	}
	private string debugPrintHelper( int val)
	{
		return (val < 1) ? "-" : val.ToString();
	}

	/// <summary>
	/// Gives both grids fresh empty units that carry their own coordinates, and zeroes the per-game
	/// lists and counters; cur_index, no_delete_steps, deleted_ids_continue and the timer's on/off
	/// state are left as they are.
	/// </summary>
	public void resetPuzzleArray()
	{
		for( int i=0; i<5; i++)
		{
			for( int j=0; j<5; j++)
			{
				p_list[i,j] = new pUnit();
				p_list[i,j].value = 0;
				p_list[i,j].UID = 0;
				p_list[i,j].x = i;
				p_list[i,j].y = j;
				
				p_list[i,j].countdown = 0;
				p_list[i,j].lock_step = 0;
			}
		}
		
		for( int i=0; i<5; i++)
		{
			for( int j=0; j<5; j++)
			{
				buffer[i,j] = new pUnit();
				buffer[i,j].value = 0;
				buffer[i,j].UID = 0;
				buffer[i,j].x = i;
				buffer[i,j].y = j;
				
				buffer[i,j].countdown = 0;
				buffer[i,j].lock_step = 0;
			}
		}
		
		deleted_ids.Clear();
		delete_delay.Clear();
		
		merge_list.Clear();
		
		game_score = 0;
		game_steps = 0;
		delete_count = 0;

		stat_5step_score = 0;
		play_time = 0;

		top_gold_pig_ready = false;
	}
	
	
	#endregion
	
	/// <summary>
	/// Returns a clone, so edits to the result leave the board unchanged, or null if no cell has
	/// that UID; asking for 0 returns the first empty cell in x-then-y order.
	/// </summary>
	public pUnit getPuzzleByUID( int UID)
	{
		for( int i=0; i<5; i++)
		{
			for( int j=0; j<5; j++)
			{
				if( p_list[i,j].UID == UID)
				{
					return p_list[i,j].clone();
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Same lookup on buffer, which after processMove shows the cell each surviving UID ended up
	/// in.
	/// </summary>
	public pUnit getPuzzleBufferByUID( int UID)
	{
		for( int i=0; i<5; i++)
		{
			for( int j=0; j<5; j++)
			{
				if( buffer[i,j].UID == UID)
				{
					return buffer[i,j].clone();
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Picks random cells until seven distinct UIDs are recorded, emptying each cell the first time
	/// its UID is seen; an empty cell's UID 0 can be one of the seven. The count it returns is
	/// seven whenever the loop ends.
	/// </summary>
	public int createDeleteIDSForContinue()
	{
		deleted_ids_continue.Clear();
		
		while( deleted_ids_continue.Count < _CONTINUE_DEL_LIMIT)
		{
		  	int rand_x = UnityEngine.Random.Range(0,5); // ( 0, 5) -> 0~4
	  		int rand_y = UnityEngine.Random.Range(0,5); // ( 0, 5) -> 0~4
		  	int rand_id = p_list[rand_x,rand_y].UID;

			//  not recorded yet
		  	if( !deleted_ids_continue.Contains(rand_id) )
		  	{
		  		deleted_ids_continue.Add(rand_id);

				// clear this slot (set 0)
				p_list[rand_x,rand_y] = new pUnit();
				p_list[rand_x,rand_y].value = 0;
				p_list[rand_x,rand_y].UID = 0;
				p_list[rand_x,rand_y].x = rand_x;
				p_list[rand_x,rand_y].y = rand_y;
				p_list[rand_x,rand_y].countdown = 0;
				p_list[rand_x,rand_y].lock_step = 0;
		  	}
		  }
		
		return deleted_ids_continue.Count;
	}

	// input_value : -999 creates a lock pig, 2 or more forces the piece value
	public UnitSlot randomGenerate( int input_value = -1)
	{
		// Candidates are all cells with value 0; on a full board the list is empty and the method
		// returns (-1,-1).
		List<UnitSlot> L = new List<UnitSlot>();
		
		for( int i=0 ; i<5 ; i++ )
		{
			for( int j=0 ; j<5 ; j++ )
			{
				if( p_list[i,j].value == 0 )
				{
					L.Add( new UnitSlot(i, j));
				}
			}
		}
	
		// The value is chosen in this order. -999 forces a lock piece. Otherwise, once game_score
		// reaches the config threshold, a UID that is a multiple of LOCK_PIG_RELEASE_INTERVAL
		// gives a lock piece. Next, a forced value of 2 or more is used, with MAX_PUZZLE_PTS or
		// more becoming 4. UIDs above 10 that are multiples of GENERATE_TYPE_4_INTERVAL give 4,
		// and anything else gives 2.
		bool is_lock_pig = false;
		int value = 2;
		if( input_value == -999)
		{
			value = 2;
			is_lock_pig = true;
		}else if( game_score >= GameConfigManager.Instance._SCORE_TO_RELEASE_LOCK_PIG &&
				(cur_index % GameConfigManager.Instance.LOCK_PIG_RELEASE_INTERVAL == 0) )
		{
			value = 2;
			is_lock_pig = true;
		}else if( input_value >=2 )
		{
			value = input_value;
			if( value >= MAX_PUZZLE_PTS )
			{
				value = 4;
			}
		}else if( cur_index > 10 && (cur_index % GameConfigManager.Instance.GENERATE_TYPE_4_INTERVAL == 0) )
	    {
				value = 4;
		}
		
		List<UnitSlot> validL = possibleCaseEliminate( L, value);
		
		// (-1,-1) signals that no cell is left; cur_index is not advanced, so the next piece gets
		// the same UID.
		if( validL.Count <= 0 )
		{
			return new UnitSlot(-1,-1);
		}
		
		int rand = UnityEngine.Random.Range(0, validL.Count);
		
		p_list[ validL[rand].x, validL[rand].y].UID = cur_index;
		p_list[ validL[rand].x, validL[rand].y].value = value;
		// processMove lowers lock_step by one on each move in which the piece is carried over
		// without merging, stopping at 0, and a piece with lock_step above 0 never merges.
		p_list[validL[rand].x, validL[rand].y].lock_step = is_lock_pig ? GameConfigManager.Instance.LOCK_PIG_UNLOCK_STEP : 0;
		
		// The returned slot mirrors the UID, value and lock flag just written to p_list.
		validL[rand].UID = cur_index;
		validL[rand].init_value = value;
		validL[rand].isLock = is_lock_pig; // for pig unit
		
		cur_index ++;
		
		return validL[rand];
	}
	
	/// <summary>
	/// some new puzzle generat rules, t1 type
	/// Target: don't let generate unit touch (match3) anyplace!
	/// </summary>
	public List<UnitSlot> possibleCaseEliminate( List<UnitSlot> a, int type)
	{
		// A slot is dropped when the first or last non-empty piece of its column or row already
		// has the new value. Example: column 3 holds 2 and then 8 going up from y=0, and the new
		// value is 2; col[0] is 2, so every empty slot in column 3 is dropped. The input list is
		// changed in place and returned.
		List<int> will_delete_index = new List<int>();
		for( int i=0 ; i<a.Count ; i++ )
		{
			List<pUnit> col = convertVertical2(a[i].x);
			List<pUnit> row = convertHorizontal2(a[i].y);
			
			// is_delted keeps a slot whose column and row both match from being recorded twice,
			// which would make the removal loop delete an extra entry.
			bool is_delted = false;
			if( col.Count > 0 )
			{
		 		if( col[col.Count-1].value == type || col[0].value == type )
		 		{
		 			will_delete_index.Add(i);
		 			
		 			is_delted = true;
		 		}
			}
	
			if( !is_delted && row.Count > 0 )
			{
				if( row[row.Count-1].value == type || row[0].value == type )
		 		{
		 		 	will_delete_index.Add(i);
		 		}
			}
		}
		
		// Removal only happens if at least one slot survives; if every slot would be dropped, all
		// of them are kept. Removing from the highest index down keeps the indices still to be
		// removed valid.
		if( will_delete_index.Count > 0 && a.Count > will_delete_index.Count )
			{
				for( int i=will_delete_index.Count-1 ; i>=0 ; i-- )
				{
					a.RemoveAt(will_delete_index[i] );
				}
			}
		return a;
	}

	/// <summary>
	/// Copies buffer into the existing p_list objects cell by cell. A cell whose buffer value is
	/// MAX_PUZZLE_PTS or more is left empty, which removes a piece that reached 1024. processMove
	/// only writes buffer, so this must follow it before the board shows the move.
	/// </summary>
	public void copyDataToP()
	{
		for( int i=0; i<5; i++)
		{
			for( int j=0; j<5; j++)
			{
				// reset it first
				p_list[i,j].value = 0;
				p_list[i,j].UID = 0;
				p_list[i,j].x = i;
				p_list[i,j].y = j;
				p_list[i,j].isMatch3 = false;
				p_list[i,j].countdown = 0;

				if( buffer[i,j].value < MAX_PUZZLE_PTS )
				{
					p_list[i,j].value = buffer[i,j].value;
					p_list[i,j].UID = buffer[i,j].UID;
					p_list[i,j].x = buffer[i,j].x;
					p_list[i,j].y = buffer[i,j].y;
					p_list[i,j].isMatch3 = buffer[i,j].isMatch3;
					p_list[i,j].countdown = buffer[i,j].countdown;
					p_list[i,j].lock_step = buffer[i,j].lock_step ;
				}
			}
		}
	}
	
	public int getScore()
	{
		return game_score;
	}
	
	/// <summary>
	/// Adds the current move's merge points to game_score and stat_5step_score. merge_list is only
	/// cleared by processMove or resetPuzzleArray, so a second call after the same move adds the
	/// same points again.
	/// </summary>
	public void processMergeScore()
	{
		// process merge score
		int total_point = 0;
		foreach( UnitMergeRecord r in merge_list)
		{
			total_point += r.point;
		}
		
		game_score += total_point;
		stat_5step_score += total_point;

		if( game_steps > 0 && game_steps % 5 == 0 )
		{
			stat_5step_score = 0;
		}
	}

	/// <summary>
	/// Buckets are half-open, so 50 maps to "50_100" and 1000 or more maps to "1000_above".
	/// </summary>
	private string mapping5StepScore( int score )
	{
		string range = "unknown";
		if( score >=0 && score < 50 )
		{
			range = "0_50";
		}else if( score>=50 && score<100 )
		{
			range = "50_100";
		}else if( score>=100 && score < 200 )
		{
			range = "100_200";
		}else if( score>=200 && score < 300 )
		{
			range = "200_300";
		}else if( score>=300 && score < 400 )
		{
			range = "300_400";
		}else if( score >= 400 && score < 500 )
		{
			range = "400_500";
		}else if( score >= 500 && score < 1000 )
		{
			range = "500_1000";
		}else{
			range = "1000_above";
		}

		return range;
	}

	/// <summary>
	/// Builds buffer from p_list for one swipe and returns whether any cell's UID changed;
	/// has_match3_merge reports whether a triple merged. Each line is compacted and ordered
	/// starting from the edge the pieces move toward, so merges pair up from that edge first.
	/// </summary>
	public bool processMove(MoveDirection dir, ref bool has_match3_merge)
	{
		has_match3_merge = false;
		
		// reset delete ids recording
		deleted_ids.Clear();
		delete_delay.Clear();
		
		merge_list.Clear();
		
		// reset buffer array
		for( int i=0; i<5; i++)
		{
			// Every buffer cell starts empty, so the cells that a shortened line doesn't reach
			// stay at value 0.
			for( int j=0; j<5; j++)
			{
				buffer[i,j] = new pUnit();
				buffer[i,j].value = 0;
				buffer[i,j].UID = 0;
				buffer[i,j].x = i;
				buffer[i,j].y = j;
				buffer[i,j].isMatch3 = false;
				buffer[i,j].countdown = 0;
				buffer[i,j].lock_step = 0;
			}
		}
		
		// begin to process every column
		for( int i=0; i<5; i++)
		{
			List<pUnit> L = new List<pUnit>(); // convert ori array to only column or row
			List<pUnit> conv = new List<pUnit>();

			// UP reads column i from y=4 downward and DOWN from y=0 upward; LEFT reads row i from
			// x=0 and RIGHT from x=4; all of them skip empty cells.
			if( dir == MoveDirection.UP )
			{
				L = convertVertical2(i, true);
			}else if( dir == MoveDirection.DOWN )
			{
				L = convertVertical2(i, false);
			}else if( dir == MoveDirection.LEFT )
			{
				L = convertHorizontal2(i);
			}else if( dir == MoveDirection.RIGHT )
			{
				L = convertHorizontal2(i, true);
			}
			
			int pos = 0;
			while( pos < L.Count )
			{
				// check match 4
				bool is_match4 = have4Match( L, pos);
				
				// check match 3
				bool is_match3 = false;
				// is_match4 blocks the triple test, so four equal unlocked pieces merge as two
				// pairs. Example: 4,4,4,4 becomes 8,8.
				if( !is_match4 && have3Match( L, pos ) )
				{
					is_match3 = true;
					
					// A triple removes its first two pieces and keeps the third at double value;
					// each removed piece gets a delay based on its distance to the survivor.
					deleted_ids.Add(L[pos].UID);
					deleted_ids.Add(L[pos+1].UID);

					delete_delay.Add( computePuzzleDeleteDelay(L[pos].UID, L[pos+2].UID));
					delete_delay.Add( computePuzzleDeleteDelay(L[pos+1].UID, L[pos+2].UID));
				}

				if( is_match3 )
				{
					// is boost/countdown candidate
					bool boost = false;
					// A countdown above 0 on any piece of the triple multiplies its points by ten.
					if( L[pos].countdown > 0 || L[pos+1].countdown>0 || L[pos+2].countdown>0)
					{
						boost = true;
					}

					has_match3_merge = true;
					
					UnitMergeRecord r = new UnitMergeRecord();
					r.UID = L[pos+2].UID;
					
					// Triple points are 1.5 times the map value, truncated to an int. Example:
					// three 8s give 80*1.5 = 120, or 1200 with boost, and leave a 16 whose
					// countdown is _BOOST_LENGTH.
					int tmp_point = (int)((float)(merge_point_map[L[pos+2].value])*1.5f);
					r.point = boost ? tmp_point*10 : tmp_point;
					merge_list.Add(r);
					
					pUnit u = new pUnit();
					int new_val = L[pos+2].value * 2;
					// The value is capped at 1024. A piece that reaches MAX_PUZZLE_PTS is also
					// listed for removal with delay 999, and copyDataToP then drops it.
					u.value = Mathf.Min( 1024, new_val);
					u.UID = L[pos+2].UID;
					u.isMatch3 = true;
					u.countdown = _BOOST_LENGTH;
					conv.Add(u);
					
					if( new_val == MAX_PUZZLE_PTS)
					{	
						deleted_ids.Add(L[pos+2].UID);
						delete_delay.Add(999);
					}
					
					pos += 3;
				}else if( have2Match(L, pos))// pairs
				{
					// A pair removes its first piece and keeps the second at double value.
					// Example: two 4s give 40 points, or 400 with boost, and leave an 8 with
					// countdown 0.
					deleted_ids.Add(L[pos].UID);

					delete_delay.Add( computePuzzleDeleteDelay(L[pos].UID, L[pos+1].UID));

					// is boost/countdown candidate
					bool boost = false;
					if( L[pos].countdown > 0 || L[pos+1].countdown>0 )
					{
						boost = true;
					}
					
					UnitMergeRecord r = new UnitMergeRecord();
					r.UID = L[pos+1].UID;
					
					int tmp_point = merge_point_map[L[pos+1].value];
					r.point = boost ? tmp_point*10 : tmp_point;
					merge_list.Add(r);
					
					pUnit u = new pUnit();
					int new_val = L[pos+1].value * 2;
					u.value = Mathf.Min( 1024, new_val);
					u.UID = L[pos+1].UID;
					u.isMatch3 = false;
					u.countdown = 0;
					conv.Add(u);
					
					if( new_val == MAX_PUZZLE_PTS)
					{	
						deleted_ids.Add(L[pos+1].UID);
						delete_delay.Add(999);
					}
					
					pos += 2;
				}
				else // normal move
				{
					// A piece that doesn't merge keeps its UID and value and loses one from
					// lock_step and countdown, with both stopping at 0. Merged pieces skip this,
					// so a fresh triple keeps its full countdown into the next move. Example:
					// lock_step 3 becomes 2, 1 and then 0 over three moves, after which the piece
					// can merge.
					pUnit u = new pUnit();
					u.isMatch3 = false;
					u.value = L[pos].value;
					u.UID = L[pos].UID;

					// for countdown property of some peices
					u.lock_step = L[pos].lock_step - 1;
					if( u.lock_step <= 0 )
					{
					    u.lock_step = 0;
					}
					
					u.countdown = L[pos].countdown - 1;
					if( u.countdown <= 0)
					{
						u.countdown = 0;
					}

					conv.Add(u);
					pos ++;
				}
				
				
			}
			
			// UP and RIGHT write from index 4, so the first list entry lands on the edge the
			// pieces moved toward.
			if( dir == MoveDirection.UP )
			{
				reMapToBufferVeritical( conv, i, true);
			}else if( dir == MoveDirection.DOWN )
			{
				reMapToBufferVeritical( conv, i);
			}else if( dir == MoveDirection.LEFT )
			{
				reMapToBufferHorizontal( conv, i);
			}else if( dir == MoveDirection.RIGHT )
			{
				reMapToBufferHorizontal( conv, i, true);
			}
		}
		
		// for score computing
		delete_count += deleted_ids.Count;
		
		// Steps are counted only when some cell's UID changed. Such a step without a triple raises
		// no_delete_steps, and one with a triple resets it; p_list itself is still unchanged at
		// this point.
		bool can_move = haveCheckMovement();
		
		if( can_move )
		{
			if( has_match3_merge == false )
			{
				no_delete_steps+= 1;
			}else{
				resetNoDeleteStep();
			}
			game_steps += 1;
		}
		
		return can_move;
	}
	
	public bool IsFull()
	{
		List<UnitSlot> L = new List<UnitSlot>();
		for( int i=0 ; i<5 ; i++ )
		{
			for( int j=0 ; j<5 ; j++ )
			{
				if( p_list[i,j].value == 0 )
				{
					L.Add( new UnitSlot(i, j));
				}
			}
		}
		
		if( L.Count > 0 )
		{
			return false;
		}
		
		return true;
	}

	public void proccessContinueRandomDelete()
	{

	}

	/// <summary>
	/// Looks for two equal, unlocked pieces that sit next to each other once a row or column is
	/// compacted, so gaps between them don't matter; empty cells are not considered, so a board
	/// that isn't full can still move when this is false.
	/// </summary>
	public bool hasPossibleMerge()
	{
		return hasPossibleHorizonalMerge() || hasPossibleVerticalMerge();
	}

	private bool hasPossibleHorizonalMerge()
	{
		for( int i=0; i<5; i++)
		{
			List<pUnit> L = new List<pUnit>(); // convert ori array to only column or row
			L = convertHorizontal2(i);
			
			if( L.Count >= 2 )
			{
				for( int j=0 ; j<L.Count - 1 ; j++ )
				{
					if( L[j].lock_step <= 0 && L[j+1].lock_step <= 0 &&
					   L[j].value == L[j+1].value )
					{		
						return true;
					}
				}
			}
		}

		return false;
	}

	private bool hasPossibleVerticalMerge()
	{
		for( int i=0; i<5; i++)
		{
			List<pUnit> L = new List<pUnit>(); // convert ori array to only column or row
			L = convertVertical2(i);
			
			if( L.Count >= 2 )
			{
				for( int j=0 ; j<L.Count - 1 ; j++ )
				{
					if( L[j].lock_step <= 0 && L[j+1].lock_step <= 0 &&
					   L[j].value == L[j+1].value )
					{		
						return true;
					}
				}
			}
		}

		return false;
	}
	/// <summary>
	/// Compares UIDs cell by cell; any difference, whether from a slide, a removal or a survivor
	/// landing elsewhere, means the move changed the board.
	/// </summary>
	private bool haveCheckMovement()
	{
		for( int i=0; i<5; i++)
		{
			for( int j=0; j<5; j++)
			{
				if( buffer[i,j].UID == p_list[i,j].UID )
				{
					continue;
				}
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// The match tests look at arr[i] onward, and fail when the run would pass the end of the list
	/// or any piece in it has lock_step above 0.
	/// </summary>
	private bool have4Match(List<pUnit> arr, int i)
	{
		if( i + 3 < arr.Count )
		{
			if( arr[i].lock_step <= 0 && arr[i+1].lock_step <= 0 && arr[i+2].lock_step <= 0 && arr[i+3].lock_step <= 0)
			{
				return arr[i].value == arr [ i + 1 ].value && arr[i].value == arr[i+2].value && arr[i].value == arr[i+3].value;
			}else
			{
				return false;
			}


		}else
		{
			return false;
		}
	}
	
	private bool have3Match(List<pUnit> arr, int i)
	{
		if( i + 2 < arr.Count )
		{
			if( arr[i].lock_step <= 0 && arr[i+1].lock_step <= 0 && arr[i+2].lock_step <= 0 )
			{
				return arr[i].value == arr [ i + 1 ].value && arr[i].value == arr[i+2].value ;
			}else
			{
				return false;
			}

		}else
		{
			return false;
		}
	}
	
	private bool have2Match(List<pUnit> arr, int i)
	{
		if( i + 1 < arr.Count )
		{
			if( arr[i].lock_step <= 0 && arr[i+1].lock_step <= 0 )
			{
				return arr[i].value == arr [ i + 1 ].value;
			}else
			{
				return false;
			}

		}else
		{
			return false;
		}
	}

	/// <summary>
	/// delete delay of a merged piece, by its distance to the target piece
	/// affect model update time
	/// </summary>
	private float computePuzzleDeleteDelay(int uid1, int uid2)
	{
		// Both UIDs are looked up in p_list, so the delay is based on positions before the move.
		// Merging pieces share a row or column, so the distance is taken along y when x matches
		// and along x otherwise. Example: pieces at y=0 and y=3 are 3 apart and give 0.02; a UID
		// that isn't found keeps the default 0.005.
		float ret = 0.005f;
		pUnit u1 = getPuzzleByUID(uid1);
		pUnit u2 = getPuzzleByUID(uid2);
		if( u1 != null && u2 != null)
		{
			int tmp1 , tmp2;
			if( u1.x == u2.x )
			{
				tmp1 = u1.y;
				tmp2 = u2.y;
			}else
			{

				tmp1 = u1.x;
				tmp2 = u2.x;

			}

			int dist = Mathf.Abs( tmp1 - tmp2);
			switch( dist)
			{
				case 0:
				case 1:
					ret = 0.005f; // almost same time
					break;
				case 2:
					ret = 0.01f;
					break;
				case 3:
					ret = 0.02f;
					break;
				case 4:
					ret = 0.03f;
					break;
			}
		}

		return ret;
	}
	
	/// <summary>
	/// Writes the merged list into column col, going up from y=0, or down from y=4 when reverse is
	/// set, and gives each unit the coordinates of its new cell. The list never has more than five
	/// entries, since it came from a five-cell line and merging only shortens it.
	/// </summary>
	private void reMapToBufferVeritical( List<pUnit> L, int col, bool reverse = false)
	{
		int index = 0;
		if( reverse )
		{
			index = 4;
		}
		
		foreach(pUnit u in L)
		{
			buffer[col,index].UID = u.UID;
			buffer[col,index].value = u.value;
			buffer[col,index].isMatch3 = u.isMatch3;
			buffer[col,index].countdown = u.countdown;
			buffer[col,index].lock_step = u.lock_step; // lock step loss step by process

			buffer[col,index].x = col;
			buffer[col,index].y = index;
			
			if( reverse )
			{
				index --;
				
			}else
			{
				index ++;
			}
		}
	}
	
	/// <summary>
	/// Same for row row, with x going up from 0, or down from 4 when reverse is set.
	/// </summary>
	private void reMapToBufferHorizontal( List<pUnit> L, int row, bool reverse = false)
	{
		
		int index = 0;
		if( reverse )
		{
			index = 4;
		}
		
		foreach(pUnit u in L)
		{
			buffer[index,row].UID = u.UID;
			buffer[index,row].value = u.value;
			buffer[index,row].isMatch3 = u.isMatch3;
			buffer[index,row].countdown = u.countdown;
			buffer[index,row].lock_step = u.lock_step;

			buffer[index,row].x = index;
			buffer[index,row].y = row;
			
			if( reverse )
			{
				index --;
				
			}else
			{
				index ++;
			}
		}
	}
	
	/// <summary>
	/// Clones all five cells of column col from y=0 upward, empty ones included; reverse flips the
	/// order.
	/// </summary>
	public List<pUnit> convertVertical(int col, bool reverse = false)
	{
		List<pUnit> L = new List<pUnit>();
		
		for( int i=0; i<5; i++)
		{
			L.Add( p_list[col, i].clone());
		}
		
		if( reverse )
		{
			L.Reverse();
		}

		return L;
	}
	
	/// <summary>
	/// Like convertVertical but skips cells with value 0, which compacts the column; processMove
	/// and the merge checks rely on this to treat pieces on either side of a gap as neighbours.
	/// </summary>
	public List<pUnit> convertVertical2(int col, bool reverse = false)
	{
		List<pUnit> L = new List<pUnit>();
		
		for( int i=0; i<5; i++)
		{
			if( p_list[col, i].value > 0)
			{
				L.Add( p_list[col, i].clone());
			}
		}
		
		if( reverse )
		{
			L.Reverse();
		}

		return L;

	}
	
	/// <summary>
	/// Row counterpart of convertVertical, reading x from 0 upward with empty cells included.
	/// </summary>
	public List<pUnit> convertHorizontal(int row, bool reverse = false)
	{
		List<pUnit> L = new List<pUnit>();
		
		for( int i=0; i<5; i++)
		{
			L.Add( p_list[i, row].clone() );
		}
		
		if( reverse )
		{
			L.Reverse();
		}

		return L;
	}

	/// <summary>
	/// Row counterpart of convertVertical2, skipping empty cells.
	/// </summary>
	public List<pUnit> convertHorizontal2(int row, bool reverse = false)
	{
		List<pUnit> L = new List<pUnit>();
		
		for( int i=0; i<5; i++)
		{
			if( p_list[i, row].value > 0 )
			{
				L.Add( p_list[i, row].clone());
			}
		}
		
		if( reverse )
		{
			L.Reverse();
		}

		return L;
	}
	
}
