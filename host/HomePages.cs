// The engine's part of the "seer_homepage" scene: the task, reward, badge, sign-in, pet and guide pages.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildHomePages()
		{
		}
	}
}
