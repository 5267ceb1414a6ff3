using UnityEngine;

/// <summary>
/// A cell of the screen test's collider table; screen_test fills in its row and column.
/// </summary>
public class GridData : MonoBehaviour {
	public int row;
	public int col;
}
