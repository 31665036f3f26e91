/*
 * Base for one item in the drag slider. SetItem loads the item's offset prefab under this object,
 * loads the model prefab under the offset's first child, applies per-model transform tweaks, and
 * hands the result to the subclass through ResetModel. The model starts at zero scale and is kept
 * in nowGameobject, which the slider manager later resizes when it sets the centered scale.
 */
using UnityEngine;

public abstract class SliderItemDataSet : MonoBehaviour
{
	public GameObject nowGameobject;
	
	public Card card;
	public Pet pet;
	
	public abstract void ResetModel (GameObject model, GameObject parentModel);
	
	public void SetItem (PrefabsInstantiateBaseData data)
	{
		
		//search the corresponding prefab and instantiate 
		GameObject offsetable = Instantiate (Resources.Load (data.offsetPrefabName)) as GameObject;
		
		//UI forword pannel in top view
		offsetable.transform.parent = this.transform;
		offsetable.transform.localPosition = Vector3.zero;
		offsetable.transform.localScale = Vector3.one;
		
		//deal with the model offest for some special model in forword panels
		if (data.offsetPrefabName == "UI/Homepage/KaluluFront")//carlo's 
		{
			// Only the KaluluFront offset prefab is shifted and enlarged here.
			offsetable.transform.localPosition = new Vector3 (5f, -5f, 0f);	
			offsetable.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
		}
		
		card = data.card;
		pet = data.pet;
		//search the corresponding prefab and instantiate 
		GameObject model = Instantiate (Resources.Load (data.modelPrefabName)) as GameObject ;
		Debug.LogError (this.gameObject.name);
		//set the transform for the model
		model.transform.parent = offsetable.transform.GetChild (0).transform;
		
		model.transform.localPosition = Vector3.zero;
		// Zero scale hides the model until SetMidModelScale gives it its centered or normal scale.
		model.transform.localScale = Vector3.zero;
		
		nowGameobject = model;
		
		// The last three characters of the model prefab name pick a tweak, so "pets/pet103" yields
		// "103". A name shorter than three characters makes Substring throw.
		string tempstr = data.modelPrefabName.Substring (data.modelPrefabName.Length - 3, 3);
		//for special gameobject 
		
		//102
		if (tempstr == "102") {
			
			// Each tweak adjusts only the model's first child; any other suffix leaves it as
			// loaded.
			model.transform.GetChild (0).localPosition = new Vector3 (0.248f, 0.23f, 0.216f);
			
			model.transform.GetChild (0).localEulerAngles = new Vector3 (-11.21f, -4.74f, 6.76f);
			model.transform.GetChild (0).localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		

		} else if (tempstr == "101") {
			
			//gakelun 101
			model.transform.GetChild (0).localPosition = new Vector3 (0.141f, 0.12f, 0.216f);
			
			model.transform.GetChild (0).localEulerAngles = new Vector3 (-1.14f, 2.69f, -6.9f);
			model.transform.GetChild (0).localScale = new Vector3 (0.3f, 0.3f, 0.3f);
		

		} else if (tempstr == "100") {
			
			//kaluolu 100
			
			model.transform.GetChild (0).localPosition = new Vector3 (0f, 0.212f, 0.216f);
			
			model.transform.GetChild (0).localEulerAngles = new Vector3 (-4.3f, 16.35f, -1.17f);
			model.transform.GetChild (0).localScale = new Vector3 (0.16f, 0.16f, 0.16f);
		

		} else if (tempstr == "103") {
			
			//kerisi 103
			
			model.transform.GetChild (0).localPosition = new Vector3 (-0.219f, 0.121f, 0.216f);
			
			model.transform.GetChild (0).localEulerAngles = new Vector3 (12.15002f, 19.74f, 11.18f);
			
			model.transform.GetChild (0).localScale = new Vector3 (0.18f, 0.18f, 0.18f);

		

		} else if (tempstr == "104") {

			//dishux 104
			model.transform.GetChild (0).localPosition = new Vector3 (0.072f, 0.212f, 0.216f);
			
			model.transform.GetChild (0).localEulerAngles = new Vector3 (-38.81f, -14.14f, 7.83f);
			
			model.transform.GetChild (0).localScale = new Vector3 (0.13f, 0.13f, 0.13f);
		

		}
		
	
		// Runs after all placement so the subclass sees the final hierarchy.
		ResetModel (model, this.gameObject);
	}
	
	
}
