/// <summary>
/// Implements IGuideCheckService, which declares no members, so the class stays empty.
/// </summary>
public class GuideCheckService : IGuideCheckService
{
}
