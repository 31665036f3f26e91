using UnityEngine;

/// <summary>
/// Gameobject that holds global UI status.
/// Created on first access and kept across scene loads.
/// </summary>
public class UIGlobalStatus : MonoBehaviour
{
	public static bool isFristRunUI = false;

	private static UIGlobalStatus _sharedStatus;

	/// <summary>
	/// Gets an instance from anywhere in the application
	/// </summary>
	/// <value>The global status.</value>
	public static UIGlobalStatus SharedUIGlobalStatus {
		get {
			// The Unity bool check is also true after the object is destroyed, so a replacement is
			// created.
			if (!_sharedStatus) {
				GameObject go = new GameObject ("Default UIGlobalStatus");
				// Kept across scene loads so the same instance and its state are reused.
				DontDestroyOnLoad (go);
				_sharedStatus = go.AddComponent<UIGlobalStatus> ();
			}
			return _sharedStatus;
		}
	}
}
