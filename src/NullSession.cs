/// <summary>
/// The signed-out session: offline, nothing passed, nothing kept.
/// </summary>
public class NullSession : Session
{
	public override bool IsOnline()
	{
		return false;
	}

	protected override void Save()
	{
		data.Clear();
	}
}
