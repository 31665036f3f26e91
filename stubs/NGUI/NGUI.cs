// Stand-in for NGUI: widgets as components holding the fields the game reads and writes, button messages and tap-to-centre; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public int width;
	public UIAtlas atlas;
}

public class UIAtlas : MonoBehaviour
{
}

// A button wired to a method of another object: a tap sends functionName to target.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		target.SendMessage(functionName, gameObject);
	}
}

public class UIScrollView : MonoBehaviour
{
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	// Moves the scroll view above so the target sits where the view rests (its parent's origin), then tells onCenter.
	public void CenterOn(Transform target)
	{
		UIScrollView view = GetComponentInParent<UIScrollView>();
		if (view != null)
		{
			Vector3 offset = view.transform.parent.InverseTransformPoint(target.position);
			view.MoveRelative(new Vector3(-offset.x, -offset.y, 0f));
		}
		if (onCenter != null)
			onCenter(target.gameObject);
	}
}

// A tap on a child of a UICenterOnChild centres that child.
public class UICenterOnClick : MonoBehaviour
{
	void OnClick()
	{
		UICenterOnChild center = GetComponentInParent<UICenterOnChild>();
		if (center != null && center.enabled)
			center.CenterOn(transform);
	}
}
