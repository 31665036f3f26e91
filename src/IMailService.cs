/// <summary>
/// Empty contract; MailService implements it with no members.
/// </summary>
public interface IMailService
{
}
