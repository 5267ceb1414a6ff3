/*
 * Instance makes a GameConfigManager object the first time it is read and returns that same one
 * afterwards. Awake keeps that object across scene loads.
 */
using UnityEngine;

/// <summary>
/// The game's tuning, read by PuzzleGameManager.randomGenerate.
/// </summary>
public class GameConfigManager : MonoBehaviour {

	public int _SCORE_TO_RELEASE_LOCK_PIG = 2000;
	public int LOCK_PIG_RELEASE_INTERVAL = 10;
	public int GENERATE_TYPE_4_INTERVAL = 5;
	public int LOCK_PIG_UNLOCK_STEP = 5;

	static GameConfigManager mInstance;

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public static GameConfigManager Instance
	{
		get
		{
			if( mInstance == null )
			{
				GameObject g = new GameObject("GameConfigManager");
				mInstance = g.AddComponent<GameConfigManager>();
			}
			return mInstance;
		}
	}
}
