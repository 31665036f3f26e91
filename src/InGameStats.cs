/*
 * Sums fractional amounts per target type and passes only whole units to the task service.
 */
using System.Collections.Generic;
using UnityEngine;

public class InGameStats : MonoBehaviour
{
	private Dictionary<string, float> sums = new Dictionary<string, float>();

	public void UpdateStats(string targetType, float amount)
	{
		float sum;
		sums.TryGetValue(targetType, out sum);
		sum += amount;
		// The cast truncates toward zero: a sum of 2.7 sends 2 and keeps 0.7, while -1.5 sends -1
		// and keeps -0.5.
		int whole = (int)sum;
		sums[targetType] = sum - whole;
		if (whole != 0)
			ServiceFactory.SharedFactory.GetTaskService().OnKPIChanged(targetType, whole);
	}
}
