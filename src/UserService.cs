/// <summary>
/// Declares no members of its own.
/// </summary>
public class UserService : IUserService
{
}
