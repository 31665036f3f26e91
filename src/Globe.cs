/// <summary>
/// Static holder of one shared mutable index, list_currentIndex, which starts at zero.
/// </summary>
public static class Globe
{
	public static int list_currentIndex;
}
