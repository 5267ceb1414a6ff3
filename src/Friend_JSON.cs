/// <summary>
/// Holds a single public boolean field named value.
/// </summary>
public class Friend_JSON{
	public bool		value;
}
