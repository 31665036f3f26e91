using UnityEngine;
namespace Host
{
	public static partial class Scenes
	{
		static void BuildSceneSeer()
		{
System.Console.WriteLine("BUILD SEER " + Engine.Roots.Count);
		}
	}
}
