/// <summary>
/// Empty contract with no members to implement.
/// </summary>
public interface IUserService
{
}
