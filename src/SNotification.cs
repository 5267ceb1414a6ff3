/// <summary>
/// Pairs an integer type with optional user info; the one-argument constructor leaves the info
/// null.
/// </summary>
public class SNotification
{
	public int type;
	public object userInfo;


	public SNotification( int type ) : this( type, null)
	{

	}

	public SNotification( int type, object userInfo )
	{
		this.type = type;
		this.userInfo = userInfo;
	}
}
