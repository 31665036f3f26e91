/*
 * Puts a pet model and all its descendants on the UI model layer, and ignores parentItem.
 */
using UnityEngine;

public class UI3dDragSliderManagerForPet : UI3dDragSliderManager {

	public override void SetModelLayer (GameObject model, GameObject parentItem) {
		SliderModelParentItem.SetLayer (model.transform, SliderModelParentItem.MODEL_LAYER);
	}
}
