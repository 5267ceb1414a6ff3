/*
 * Fills one ranking row's labels from a score, a position and a name, and tints the row's
 * background cover. Each target object is optional and is skipped when it isn't set.
 */
using UnityEngine;
using System.Globalization;

public class RankingItemScript : MonoBehaviour {
	
	public GameObject score_obj;
	public GameObject icon_obj;
	public GameObject name_obj;
	public GameObject Num_obj;
	public GameObject BG_cover;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setValue(int score, int position, string name){
		
		if( score_obj != null ){
		// Invariant-culture n0 groups digits with commas and shows no decimals, so 1234567 appears
		// as 1,234,567.
		score_obj.GetComponent<UILabel>().text = string.Format(CultureInfo.InvariantCulture, "{0:n0}", score);
		}
		if( Num_obj != null ){
			// Positions of 999 or more show "-" instead of a number.
			if( position >= 999 )
			{
		    	Num_obj.GetComponent<UILabel>().text = "-";
			}else
			{
				Num_obj.GetComponent<UILabel>().text = position.ToString( );
			}
		}
		if( name_obj != null ){
			name_obj.GetComponent<UILabel>().text = name;
		}
		
		if( BG_cover != null ){
			BG_cover.GetComponent<UISprite>().color = new Color(34.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f, 44.0f/255.0f); 
		}
		
	}
	
	public void setValue(int score, int position, string name, string userid){
		
		if( score_obj != null ){
		score_obj.GetComponent<UILabel>().text = string.Format(CultureInfo.InvariantCulture, "{0:n0}", score);
		}
		if( Num_obj != null ){
			if( position >= 999 )
			{
		    	Num_obj.GetComponent<UILabel>().text = "-";
			}else
			{
				Num_obj.GetComponent<UILabel>().text = position.ToString( );
			}
		}
		if( name_obj != null ){
			name_obj.GetComponent<UILabel>().text = name;
		}
		
		if( BG_cover != null ){
			// This overload tints the cover with alpha 88/255 instead of 44/255 and otherwise
			// matches the other one.
			BG_cover.GetComponent<UISprite>().color = new Color(34.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f, 88.0f/255.0f); 
		}
		
	}
	
	public void setIcon( string icon_name )
	{
		
	}
	
}
