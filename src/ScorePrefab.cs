/*
 * Shows a floating score label: it starts almost transparent at start_pos showing start_value,
 * becomes opaque after 0.12 seconds, then after _DELAY_TIME_ fades from 1 to 0.3 over 1.2 seconds
 * while moving up by up_delta over _MOVE_TIME_, and destroys its GameObject when the fade ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScorePrefab : MonoBehaviour
{
	//이펙트가 종료되면 파괴.

	public float _DELAY_TIME_ = 0.1f ;
	public float _MOVE_TIME_ = 0.2f ;

	public Vector3 up_delta = new Vector3(0,18,0) ;

	public Vector3 start_pos = new Vector3(100,100,0) ;
	public int start_value = 100 ;
	
	void Awake()
	{
	}

	void Start()
	{
		gameObject.GetComponent<UILabel>().alpha = 0.01f ;
		gameObject.GetComponent<UILabel>().text = start_value.ToString() ;

		this.transform.localPosition = start_pos ;
		StartCoroutine(delayFake());
	}

	void Update()
	{
		
	}


	IEnumerator delayFake() //딜레이 맞추기 ... 일부러 복잡하게 맞춰놨음
	{
		yield return new WaitForSeconds(0.12f);
		this.gameObject.GetComponent<UILabel>().alpha = 1;
		
		yield return new WaitForSeconds(_DELAY_TIME_);
		
		TweenAlpha scale = gameObject.AddComponent<TweenAlpha>();	
		scale.from = 1.0f;
		scale.to = 0.3f;
		scale.duration = 1.2f;
		scale.delay = 0;
		scale.style = UITweener.Style.Once;
		scale.method = UITweener.Method.EaseOut;


		TweenPosition pos = gameObject.AddComponent<TweenPosition>();	
		
		pos.from = this.gameObject.transform.localPosition;
		pos.to = start_pos + (up_delta) ;
		pos.duration = _MOVE_TIME_;
		pos.delay = 0;
		pos.style = UITweener.Style.Once;
		pos.method = UITweener.Method.EaseOut;

		// Only the fade reports completion; with the default 0.2-second move the fade ends last,
		// so the label has stopped moving before it is destroyed.
		EventDelegate.Add (scale.onFinished, onAnimationFinished) ;
	}

	public void onAnimationFinished()
	{
		Destroy (this.gameObject);
	}
}
