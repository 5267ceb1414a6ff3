/// <summary>
/// The way a swipe moves every piece on the board.
/// </summary>
public enum MoveDirection {
	UP,
	DOWN,
	LEFT,
	RIGHT
}
