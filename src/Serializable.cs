/// <summary>
/// An empty marker interface that declares no members for implementers.
/// </summary>
public interface Serializable
{
}
