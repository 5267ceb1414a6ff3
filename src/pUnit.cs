/// <summary>
/// One board cell; value 0 with UID 0 marks an empty cell.
/// </summary>
public class pUnit{
	public int UID;
	
	// power of 2, 2 ~ 2048
	public int value; 
	
	// from 0 ~ 4
	public int x;
	public int y;
	
	// just for new merged piece
	public bool isMatch3;

	// some piece cannot move within certain steps
	public int countdown;

	// for lock pig
	public int lock_step;

	public pUnit(){
	}
	
	public pUnit(int uid, int val, int X, int Y, int cd = 0, int st = 0){
		UID = uid;
		value = val;
		x = X;
		y = Y;
		countdown = cd;
		lock_step = st;
	}
	
	/// <summary>
	/// isMatch3 is not passed on, so a clone always starts with it false.
	/// </summary>
	public pUnit clone(){
		return new pUnit(UID, value, x, y, countdown, lock_step);
	}
}
