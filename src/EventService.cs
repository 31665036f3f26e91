// Events come from the game server, which is not part of this build: nothing to load.
public class EventService : IEventService
{
	public void LoadAllEventInfo()
	{
	}
}
