/*
 * Describes a board cell chosen for a new piece, along with its UID, starting value and lock flag.
 */
using UnityEngine;

public class UnitSlot{
	public int x; 
	public int y;
	public int UID;
	public int countdown; // for boosting puzzle
	public bool isLock  = false;

	public int init_value = 2;
	
	public UnitSlot(int X, int Y){
		x = X;
		y = Y;
	}
	
	public override string ToString(){
		Vector2 vec2 = new Vector2(x,y);
		return vec2.ToString();
	}

}
