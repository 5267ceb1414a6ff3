/*
 * Drives one board tile: shows one of ten child visuals chosen from its power-of-two value, places
 * it on a grid, and plays NGUI tweens for appearing, moving, merging, flashing and a lock
 * countdown. Each tween component is added at run time and destroyed by its own finish callback,
 * which also resets scale or alpha. delayMoveType chains these steps after a move. moveToFinally
 * sends a 1024-valued copy flying to a position held by PuzzleGameManager. The first copy to land
 * is kept as the top gold pig, and later copies are destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
    /*
    * 這是放在方塊底下，用惠處理放置時的動畫
    */
    public class Puzzle : MonoBehaviour {

    public int UID = -1;

    public UISprite _sprite;
    public GameObject fx_effect;
    public GameObject fx_flash;
    public GameObject _sprite_lock;
    public GameObject fx_unlock;

    /// <summary>
    /// Start reads type_map with this value, so it must be a power of two from 2 to 1024 or Start
    /// throws KeyNotFoundException.
    /// </summary>
    public int puzzle_value = 2;

    /// <summary>
    /// Needs ten entries, indexed as in type_map2, with index 0 for value 2 and index 9 for value
    /// 1024.
    /// </summary>
    public List<GameObject> sprite_arr = new List<GameObject>();

    /// <summary>
    /// Length of every move tween; delayMoveType waits this plus 0.02s so the lock update comes
    /// after the move ends.
    /// </summary>
    float _MOVE_TIME_ = 0.12f;
    /// <summary>
    /// Grid to local position: cell (2,1) maps to (100 + 110*2, 180 + 110*1) = (320, 290).
    /// </summary>
    float INIT_X = 100;
    float INIT_Y = 180;
    float PUZZLE_INTV = 110;

    private Animator anim;
    private float eye_timer;
    /// <summary>
    /// The first eye animation comes after 3s; Update then picks each later wait at random.
    /// </summary>
    private float eye_flip_limit = 3f;

    /// <summary>
    /// type_map gives the NGUI sprite name, and type_map2 gives the sprite_arr index, which is
    /// log2(value) - 1, for example 64 gives 5.
    /// </summary>
    private Dictionary<int, string> type_map = new Dictionary<int, string>();
    private Dictionary<int, int> type_map2 = new Dictionary<int, int>();

    /// <summary>
    /// Stops playFX from starting a second flash; only endEffectFX clears it.
    /// </summary>
    public bool fx_playing;
    /// <summary>
    /// Moves left before the lock opens; delayMoveType counts it down on every move.
    /// </summary>
    public int lock_step;
    /// <summary>
    /// Set only when the tile starts locked, so the unlock particle plays only for such tiles.
    /// </summary>
    private bool has_lock_anim;

    // Use this for initialization
    void Start () {
    	// Both maps are empty until Start runs, so setInitType called earlier would throw, and
    	// setType would ignore the value.
    	type_map.Add(2, "Pig_01_New");
    	type_map.Add(4, "Pig_02_New");
    	type_map.Add(8, "Pig_03_New");
    	type_map.Add(16, "Pig_04_New");
    	type_map.Add(32, "Pig_05_New");
    	type_map.Add(64, "Pig_06_New");
    	type_map.Add(128, "Pig_07_New");
    	type_map.Add(256, "Pig_08_New");
    	type_map.Add(512, "Pig_09_New");
    	type_map.Add(1024, "Pig_10_New");

    	type_map2.Add(2, 0);
    	type_map2.Add(4, 1);
    	type_map2.Add(8, 2);
    	type_map2.Add(16, 3);
    	type_map2.Add(32, 4);
    	type_map2.Add(64, 5);
    	type_map2.Add(128, 6);
    	type_map2.Add(256, 7);
    	type_map2.Add(512, 8);
    	type_map2.Add(1024, 9);

    	if(sprite_arr.Count <10)
    	{
    		Debug.Log("ERROR on sprite_arr");
    	}

    	if(_sprite == null)
    		_sprite = gameObject.GetComponent<UISprite>();

    	// Unassigned effects are found by child name; a missing child throws on .gameObject.
    	if(fx_effect == null)
    		fx_effect = transform.Find("FX_effect").gameObject;

    	if(fx_flash == null)
    		fx_flash = transform.Find("FX_flash").gameObject;

    	if(_sprite_lock == null)
    		_sprite_lock = transform.Find("Lock_img").gameObject;

    	if(fx_unlock == null)
		{
				fx_unlock = transform.Find("LockBockenParticle").gameObject;
				// The particle's Animation stays disabled until delayMoveType unlocks the tile.
				fx_unlock.GetComponent<Animation>().enabled = false;
		}
    	fx_effect.SetActive(false);
		fx_unlock.SetActive(false);

    	// The sprite name and the active child visual are both set from the same value.
    	_sprite.spriteName = type_map[puzzle_value];
        enablePuzzleGameObject(puzzle_value);

        fx_playing = false;

        if(lock_step>0)
        {
        	enableLock(true);
        	has_lock_anim = true;
        }
        else
        {
        	enableLock(false);
        }
        // for last pig type , it always has break anim.
        if(puzzle_value == 1024)
        {
			// Finds the Animator on the first active child that has one, which includes the 1024
			// visual just enabled.
			Animator panimator = gameObject.GetComponentInChildren<Animator>();

			if(panimator)
			{
				panimator.SetTrigger("END");
			}

        }
    }
   
    public void enablePuzzleGameObject(int value)
    {
		// Hides every visual, shows the one for this value, and keeps its Animator for the eye
		// animation in Update.
		for(int i=0; i<sprite_arr.Count; i++)
		{
			sprite_arr[i].SetActive(false);
		}

		sprite_arr[type_map2[value]].SetActive(true);
       anim = sprite_arr[type_map2[value]].GetComponent<Animator>();
    }

    public void enableLock(bool val)
    {
    	if(_sprite_lock != null)
    	{
    		_sprite_lock.SetActive(val);
        	// The digit is refreshed only when the lock is shown.
        	if(val == true)
        	{
        		updateLockStepDigit();
        	}
    	}
    }
    public void delayDestroy(float time)
    {
        StartCoroutine(delaySelfDestroy(time));
    }

    public void delayFakeDestroy(float time)
    {
    	StartCoroutine(delayFakeNDestroy(time));
    }

    /// <summary>
    /// After 0.01s it launches the flying copy, then destroys this tile 0.01s later; the copy
    /// carries on by itself.
    /// </summary>
    IEnumerator delayFakeNDestroy(float time)
    {
        yield return new WaitForSeconds(0.01f);
        moveToFinally(2, 5);
        yield return new WaitForSeconds(0.01f);
        Destroy(gameObject);

    }

    IEnumerator delaySelfDestroy(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);

    }
    public Vector3 getPos(int x, int y){
        float wx = INIT_X + PUZZLE_INTV * x;
        float wy = INIT_Y + PUZZLE_INTV * y;
        return new Vector3(wx, wy);
    }

    public void setPosition(int x, int y){
        transform.localPosition = getPos(x,y);
    }

	/// <summary>
	/// Grows from 0.01 to full size; the shared callback snaps the scale back to 1.
	/// </summary>
	public void playShowUpAnimtion()
	{
		TweenScale scale = gameObject.AddComponent<TweenScale>();
		scale.from = new Vector3(0.01f, 0.01f, 0.01f);
		scale.to = new Vector3(1f, 1f, 1f);
		scale.duration = 0.15f;
		scale.delay = 0;
		scale.style = UITweener.Style.Once;
		scale.method = UITweener.Method.EaseOut;
		EventDelegate.Add(scale.onFinished, onAnimationFinishedChangeType);
	}

	public void setInitType(int value)
	{
		enablePuzzleGameObject(value);
	}

	public void setType(int value){
		// Ignores an unchanged or unknown value; otherwise pops the scale from 1 to 1.15, and the
		// callback resets it to 1.
		if (puzzle_value != value && type_map.ContainsKey(value))
        {
			puzzle_value = value;
			_sprite.spriteName = type_map[value];
			enablePuzzleGameObject(value);

			TweenScale scale = gameObject.AddComponent<TweenScale>();

			scale.from = new Vector3(1, 1, 1);
			scale.to = new Vector3(1.15f, 1.15f, 1.15f);
			scale.duration = 0.15f;
			scale.delay = 0;
			scale.style = UITweener.Style.Once;
			scale.method = UITweener.Method.EaseOut;
			EventDelegate.Add(scale.onFinished, onAnimationFinishedChangeType);
        }

	}

	public void delayMoveNType(int x, int y, int valye, bool is_match3=false)
	{
		StartCoroutine(delayMoveType(x, y, valye, is_match3));
	}
	IEnumerator delayMoveType(int x, int y, int valye, bool is_match3 = false)
	{
		
		 moveTo(x, y);
		yield return new WaitForSeconds(_MOVE_TIME_ + 0.02f);
		//after move update lock step
		lock_step--;
		updateLockStepDigit();

		if(lock_step==0)
		{
			SoundManager.Instance.playSoundFXEvent("puzzle_unlock");
		}
		if(lock_step <= 0)
		{
			enableLock(false);
		    if (has_lock_anim)
		    {
		        fx_unlock.SetActive(true);
		        fx_unlock.GetComponent<Animation>().enabled = true;
		    }
		}
		if (puzzle_value != valye)
		{
			setType(valye);
		}

		// Waits a frame so the value change is applied before the optional match flash.
		yield return new WaitForEndOfFrame();
		if(is_match3)
			playFX();
	}

	private void updateLockStepDigit()
	{
		// The true argument makes it find the label even while the lock image is inactive.
		UILabel lbl = _sprite_lock.GetComponentInChildren<UILabel>(true);
		if(lbl)
		{
			lbl.text = lock_step.ToString();
		}
	}

	public void playFX()
	{
		if(!fx_playing)
	 	{
            fx_playing = true;
			StartCoroutine(startFXFlash());

		}
	}

	 void Update () {
        eye_timer += Time.deltaTime;
        // Each time the timer runs out, a non-gold tile with an Animator fires one of four eye
        // triggers, chosen by Random.Range(0, 4), which returns 0 to 3.
        if (eye_timer >= eye_flip_limit)
        {
            if (anim != null && puzzle_value < 1024)
            {
                int eye_action = Random.Range(0, 4);
                switch(eye_action)
                {
                    case 0:
                        anim.SetTrigger("look_L");
                        break;
                    case 1:
                        anim.SetTrigger("look_R");
                        break;
                    case 2:
                        anim.SetTrigger("look_0");
                        break;
                    case 3:
                        anim.SetTrigger("look_2");
                        break;
                }
            }

            eye_timer = 0;
            // The next wait is 1 + a value from 2 to 10, so 3 to 11 seconds.
            eye_flip_limit = 1f + Random.Range(2f, 10f);
        }
    }
	
public void onAnimationFinishedChangeType()
	{
		Destroy(UITweener.current);
		gameObject.transform.localScale = new Vector3(1, 1, 1);

	}

	IEnumerator startFXFlash()
	{
		// A random stagger of 0 to 0.03s keeps tiles flashing in the same frame out of step; the
		// glow starts 0.1s after the flash.
		float delay_dt =  Random.Range(0.0f, 0.03f);
		yield return new WaitForSeconds(delay_dt);
		playFlash();
		yield return new WaitForSeconds(0.1f);
		playEffectFX();
	}

	public IEnumerator testFlash()
	{
		yield return new WaitForSeconds(1.0f);
		playFlash();
		playEffectFX();
	}

	public void moveTo(int x2, int y2)
	{
		TweenPosition move = gameObject.AddComponent<TweenPosition>();
		move.from = gameObject.transform.localPosition;
		move.to = getPos(x2, y2);
		move.duration = _MOVE_TIME_;
		move.delay = 0;
		move.style = UITweener.Style.Once;
		move.method = UITweener.Method.EaseOut;
		EventDelegate.Add(move.onFinished, onAnimationFinished);
	}

	public void moveToFinally(int x2, int y2)
	{
		fx_effect.SetActive(false);
		// Setting parent keeps the world position, so localPosition is read afterwards in the FX
		// panel's space.
		gameObject.transform.parent = GameObject.Find("Panel_layer_FX").transform;
		Vector3 local_pos = gameObject.transform.localPosition;
        
		GameObject gold_pig = NGUITools.AddChild(GameObject.Find("Panel_layer_FX"), GameObject.Find("puzzle_prefabX")); 
        // Set before the clone's Start runs, so the clone starts with the 1024 visual and its END
        // trigger.
        gold_pig.GetComponent<Puzzle>().puzzle_value = 1024;
        gold_pig.transform.localPosition = gameObject.transform.localPosition;
        
		TweenPosition move = gold_pig.AddComponent<TweenPosition>();
		move.from = gameObject.transform.localPosition;
		// Move and shrink share this delay; the shrink to 0.75 happens only on small screens.
		float dt = PuzzleGameManager.Instance.GOLD_PIG_FAKE_DELAY_TIME;
		
		move.to = PuzzleGameManager.Instance.gold_pig_pos;
		move.duration = 0.45f;
		move.delay = dt;
		move.style = UITweener.Style.Once;
		move.method = UITweener.Method.EaseOut;
		SoundManager.Instance.playSoundFXEvent("gold_pig");
		EventDelegate.Add(move.onFinished, gold_pig.GetComponent<Puzzle>().onAnimationFinishedDestroy);

		if(PuzzleGameManager.Instance.is_small_screen)
		{
			TweenScale scale = gold_pig.AddComponent<TweenScale>();
			scale.from = new Vector3(1, 1, 1);
			scale.to = new Vector3(.75f, .75f, .75f);
			scale.duration = 0.45f;
			scale.delay = dt;
			scale.style = UITweener.Style.Once;
			scale.method = UITweener.Method.EaseOut;
		}
	}

	public void moveTo(int x1, int y1, int x2, int y2){
	}

	public void delayDestroy(){
	}

	public void playEffectFX()
	{
		fx_effect.SetActive(true);
		// The glow fades from 0.3 to 1 over 0.85s and stays at full alpha until endEffectFX runs.
		fx_effect.GetComponent<UISprite>().alpha = .3f;
		
		TweenAlpha scale = fx_effect.AddComponent<TweenAlpha>();

		scale.from = 0.3f;
		scale.to = 1f;
		scale.duration = 0.85f;
		scale.delay = 0;
		scale.style = UITweener.Style.Once;
		scale.method = UITweener.Method.EaseOut;
		EventDelegate.Add(scale.onFinished, this.onAnimationFinishedFXAlpha);
	}
	public void endEffectFX()
	{
        // Clearing the flag here lets the next playFX start a new flash.
        fx_playing = false;
		TweenAlpha scale = fx_effect.AddComponent<TweenAlpha>();
		scale.from = 1f;
		scale.to = 0.01f;
		scale.duration = 0.45f;
		scale.delay = 0;
		scale.style = UITweener.Style.Once;
		EventDelegate.Add(scale.onFinished, this.onAnimationFinishedFXAlpha2);
	}

	public void onAnimationFinishedFXAlpha()
	{
		Destroy(UITweener.current);
	}

	public void onAnimationFinishedFXAlpha2()
	{
		Destroy(UITweener.current);
	}
	public void playFlash()
	{
		
		fx_flash.GetComponent<UISprite>().alpha = 0.9f;
		// Scale and alpha run together over 0.13s; each finish callback leaves the flash at 0.01
		// scale or 0.01 alpha.
		TweenScale scale = fx_flash.AddComponent<TweenScale>();
		scale.from = new Vector3(0.1f,0.1f,0.1f);
		scale.to = new Vector3(1.5f,1.5f,1.5f);
		scale.duration = 0.13f;
		scale.delay = 0;
		scale.style = UITweener.Style.Once;
		scale.method = UITweener.Method.EaseOut;
		EventDelegate.Add(scale.onFinished, this.onAnimationFinished);

		TweenAlpha alpha = fx_flash.AddComponent<TweenAlpha>();
		alpha.from = 0.9f;
		alpha.to = 0.3f;
		alpha.duration = 0.13f;
		alpha.delay = 0;
		alpha.style = UITweener.Style.Once;
		alpha.method = UITweener.Method.EaseOut;
		EventDelegate.Add(alpha.onFinished, this.onAnimationFinishedFXAlpha3);
	}

	public void onAnimationFinishedDestroy(){
		// Runs on the flying copy. The first copy to land becomes top_gold_pig with only its tween
		// removed, and each later copy is destroyed and re-triggers END_B on the kept one.
		GameObject xobj = UITweener.current.gameObject;
		if(!PuzzleGameManager.Instance.top_gold_pig_ready)
		{
			PuzzleGameManager.Instance.top_gold_pig_ready = true;
			PuzzleGameManager.Instance.top_gold_pig = xobj;
			Destroy(UITweener.current);
			Animator panimator = PuzzleGameManager.Instance.top_gold_pig.GetComponentInChildren<Animator>();
				
			if(panimator)
			{
				Debug.Log("END_B");
				panimator.SetTrigger("END_B");
			}
		}
		else{
			Destroy(UITweener.current.gameObject);

			Animator panimator = PuzzleGameManager.Instance.top_gold_pig.GetComponentInChildren<Animator>();
				
			if(panimator)
			{
				Debug.Log("END_B");
				panimator.SetTrigger("END_B");
			}
		}
	}

	public void onAnimationFinished()
	{
		Destroy(UITweener.current);
		// Shared by moveTo and the flash scale tween, so after a move the flash is also reset to
		// 0.01.
		fx_flash.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
	}

	public void onAnimationFinishedFXAlpha3()
	{
		Destroy(UITweener.current);
		fx_flash.GetComponent<UISprite>().alpha = 0.01f;
	}
}
