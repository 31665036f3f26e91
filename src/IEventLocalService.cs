/// <summary>
/// Contract for reading the last underway event id and an event's info by id.
/// </summary>
public interface IEventLocalService
{
	int ReadLastUnderwayEventId();
	EventInfo GetAssignEventInfo(int eventId);
}
