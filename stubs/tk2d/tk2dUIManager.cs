// Stand-in for 2D Toolkit's UI manager: a raycast that finds no UI item.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
}

public class tk2dUIManager
{
	public static tk2dUIManager Instance { get; } = new tk2dUIManager();

	public tk2dUIItem RaycastForUIItem(Vector3 screenPos)
	{
		return null;
	}
}
