using UnityEngine;

/// <summary>
/// Result of one merge: the surviving tile's UID and the points it earned this move.
/// </summary>
public class UnitMergeRecord{
	public int UID = 0; // new unit UID
	public int point = 0; // magnified merge points
}
