/// <summary>
/// Quadratic ease-in-out from b to b+c over duration d; t = d/2 gives b + c/2.
/// </summary>
public static class Quad
{
	public static float EaseInOut(float t, float b, float c, float d)
	{
		t /= d / 2;
		if (t < 1)
			return c / 2 * t * t + b;
		t--;
		return -c / 2 * (t * (t - 2) - 1) + b;
	}
}
