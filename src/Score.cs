/*
 * Holds a player's name, user id and score, which default to "na", "na" and 0.
 */
using System;

public class Score
{
	public String name;
	public String userid;
	public int score;
	
	public Score()
	{
		name = "na";
		userid = "na";
		score = 0;
	}
	
	public Score(String n, String u, int s){
		name = n;
		userid = u;
		score = s;
	}
}
