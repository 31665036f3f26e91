/// <summary>
/// Implements IMailService, which has no members, so the class stays empty.
/// </summary>
public class MailService : IMailService
{
}
