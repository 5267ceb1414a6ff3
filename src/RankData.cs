/// <summary>
/// Holds one ranking entry's name, user id, score and position.
/// </summary>
public class RankData
{
	public string name;
	public string userid;
	public int score;
	public int position;
}
