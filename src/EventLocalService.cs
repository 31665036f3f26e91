// No event is ever underway locally; any id reads as a default event (eventType 0).
public class EventLocalService : IEventLocalService
{
	public int ReadLastUnderwayEventId()
	{
		return -1;
	}

	public EventInfo GetAssignEventInfo(int eventId)
	{
		EventInfo eventInfo = new EventInfo();
		eventInfo.eventId = eventId;
		return eventInfo;
	}
}
