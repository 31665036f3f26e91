using UnityEngine;

// The slider's item prefab (modelParentPrefab): holds one small model, drawn on the UI model layer.
public class SliderModelParentItem : SliderItemDataSet {

	public const int MODEL_LAYER = 8;

	public override void ResetModel (GameObject model, GameObject parentModel) {
		SetLayer (model.transform, MODEL_LAYER);
	}

	public static void SetLayer (Transform t, int layer) {
		t.gameObject.layer = layer;
		for (int i = 0; i < t.childCount; i++)
			SetLayer (t.GetChild (i), layer);
	}
}
