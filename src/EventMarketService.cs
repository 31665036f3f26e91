/// <summary>
/// Implements IEventMarketService, which declares no members, so the class stays empty.
/// </summary>
public class EventMarketService : IEventMarketService
{
}
