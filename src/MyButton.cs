public static class MyButton
{
	/// <summary>
	/// A process-wide static flag; it is false until something sets it.
	/// </summary>
	public static bool isFreeze;
}
