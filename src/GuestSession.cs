/// <summary>
/// A player who has not signed in: not online, progress kept in memory only.
/// </summary>
public class GuestSession : LocalSession
{
	public GuestSession() : base(null)
	{
	}
}
