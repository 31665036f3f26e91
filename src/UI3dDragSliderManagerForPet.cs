using UnityEngine;

public class UI3dDragSliderManagerForPet : UI3dDragSliderManager {

	public override void SetModelLayer (GameObject model, GameObject parentIndex) {
		SliderModelParentItem.SetLayer (model.transform, SliderModelParentItem.MODEL_LAYER);
	}
}
