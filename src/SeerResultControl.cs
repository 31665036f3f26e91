/// <summary>
/// A subclass of ResultControl that declares nothing, so it behaves exactly as its base class.
/// </summary>
public class SeerResultControl : ResultControl
{
}
