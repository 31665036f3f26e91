/// <summary>
/// Keeps one lazily created shared instance and has no other state.
/// </summary>
public class DownLoadServer
{
	private static DownLoadServer instance;

	public static DownLoadServer GetInstance()
	{
		return instance ?? (instance = new DownLoadServer());
	}
}
