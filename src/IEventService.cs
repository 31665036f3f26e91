/// <summary>
/// Contract with a single call that loads all event info.
/// </summary>
public interface IEventService
{
	void LoadAllEventInfo();
}
