/*
 * A lazily created single dialog object that only logs its text and holds two callbacks until
 * Ensure or Cancel runs one of them.
 */
using UnityEngine;
using System;

// Pay confirm dialog; its buttons send Ensure or Cancel to the "BuySeerDouEnsurePanel" object.
public class BuySeerDouEnsurePanel : MonoBehaviour {

	private static BuySeerDouEnsurePanel _instance;

	private Action onEnsure;
	private Action onCancel;

	public static BuySeerDouEnsurePanel GetInstace () {
		if (!_instance)
			_instance = new GameObject ("BuySeerDouEnsurePanel").AddComponent<BuySeerDouEnsurePanel> ();
		return _instance;
	}

	public void SetPanelData (string text, Action onEnsure, Action onCancel, bool isNeedGuideRecycle) {
		Debug.Log (text);
		this.onEnsure = onEnsure;
		this.onCancel = onCancel;
	}

	public void Ensure () {
		Close (onEnsure);
	}

	public void Cancel () {
		Close (onCancel);
	}

	void Close (Action action) {
		// Both callbacks are cleared before the chosen one runs. A repeated tap therefore finds
		// null and does nothing, and a callback that calls SetPanelData keeps the new callbacks.
		onEnsure = onCancel = null;
		if (action != null)
			action ();
	}
}
