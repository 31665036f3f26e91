/// <summary>
/// Empty contract; EventMarketService implements it with nothing to provide.
/// </summary>
public interface IEventMarketService
{
}
