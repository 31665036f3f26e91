/*
 * Runs a horizontal slider of 3D models. The caller fills the public fields and
 * dragOffsetPrefabItemNames, then calls InitPanel, which clones the hidden item template once per
 * entry, lines up the clones, and lets each SliderItemDataSet load its small model. DisAbleModel
 * also shows the centered entry as a large model under bigmodelParentParent, and OnCenterFinished
 * reruns it whenever the scroll view centers on another item. Item names, list positions and
 * dictionary keys share one index.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract  class UI3dDragSliderManager : MonoBehaviour {
	
	
	public UICenterOnChild centerchild;
	public UIScrollView mScrollView;
	
	public GameObject modelParentPrefab;
	public GameObject bigmodelParentParent;
	public Vector3 bigModelScale;
	public Vector3 midMedelScale;
	public float itemWidth = 125;
	
	// this Dictionary must set outter or it can not instantiate prefabs 
	public Dictionary<int,PrefabsInstantiateBaseData> dragOffsetPrefabItemNames;
	
	
	/// <summary>
	/// Item clones in creation order; position i holds the clone named i for dictionary key i.
	/// </summary>
	private List<GameObject> allCardGameObjs = new List<GameObject> ();
	//set the current index.
	private int cureentIndex;
	
	//special need for different animations
	public abstract void SetModelLayer(GameObject model,GameObject parentItem);
	
	
	// Use this for initialization
	void Start () {
		
	
	}
	
	
	
	
	void OnCenterFinished(GameObject go)
	{
		// Rebuilds only when the centered item changes, so repeated center events do not reload
		// the large model.
		if (int.Parse (go.name) != cureentIndex) {
			cureentIndex = int.Parse (go.name);
			DisAbleModel (cureentIndex);
		
		}
	}
	
	void DisAbleModel (int index)
	{ 
		// Removes the previous large model; Destroy takes effect at the end of the frame.
		if (bigmodelParentParent.transform.childCount > 0) {
		//delete first model in bigparent second father
		Destroy (bigmodelParentParent.transform.GetChild (0).gameObject);
		}		
		//search the corresponding prefab and instantiate 
		GameObject offsetable = Instantiate (Resources.Load (dragOffsetPrefabItemNames[index].offsetPrefabName)) as GameObject ;
		
		//UI forword pannel in top view
		offsetable.transform.parent = bigmodelParentParent.transform;
		
		// These two offset prefabs get fixed shifts; every other one sits at the parent's origin.
		if (dragOffsetPrefabItemNames [index].offsetPrefabName == "UI/Homepage/AtiedaFront") {
			offsetable.transform.localPosition = new Vector3(0f,25f,0f);
		} else if (dragOffsetPrefabItemNames [index].offsetPrefabName == "UI/Homepage/KaluluFront") {
			offsetable.transform.localPosition = new Vector3(-12f,-25f,0f);
		} else {
			offsetable.transform.localPosition = Vector3.zero;
		}
		
		offsetable.transform.localScale = Vector3.one;
		
		//search the corresponding prefab and instantiate 
		GameObject model = Instantiate (Resources.Load (dragOffsetPrefabItemNames[index].modelPrefabName)) as GameObject ;
		
		//set the transform for the model
		model.transform.parent = offsetable.transform.GetChild (0).transform;
		
		model.transform.localPosition = new Vector3 (0, 0, 0);
		model.transform.localScale = bigModelScale;
		
		// Per-pet tweaks of the large model's first child, chosen by exact prefab name.
		if(dragOffsetPrefabItemNames[index].modelPrefabName == "pets/pet101"){
			model.transform.GetChild(0).localEulerAngles = new Vector3(-23.0f,0f,0f);
		}
		
		
		if (dragOffsetPrefabItemNames [index].modelPrefabName == "pets/pet103") {
			
			model.transform.GetChild (0).localPosition = new Vector3 (0, 0.174f, 0.216f);
			
			model.transform.GetChild (0).localEulerAngles = new Vector3 (15.3f, 0f, 0f);
			model.transform.GetChild (0).localScale = new Vector3 (0.15f, 0.15f, 0.15f);
		}
		
		if (dragOffsetPrefabItemNames [index].modelPrefabName == "pets/pet104") {
			
			model.transform.GetChild (0).localPosition = new Vector3 (-0.01f, 0.3f, 0.216f);
			
			model.transform.GetChild (0).localEulerAngles = new Vector3 (-8f, 0, 0);
			model.transform.GetChild (0).localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		}
		
		SetModelLayer (model, allCardGameObjs [index]);
		
		SetMidModelScale ();
		
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_ON_IDLE);
		
		// GetChild(1) requires the large model to have at least two children, the second with a
		// child of its own.
		if (model.transform.GetChild (1).GetChild (0).GetComponent<SwitchLaneTurnerHead> () != null) {
			
			model.transform.GetChild (1).GetChild (0).GetComponent<SwitchLaneTurnerHead> ().enabled = false;
		}
	
	}
	
	void SetMidModelScale()
	{	
		// The centered item's small model gets midMedelScale and every other one gets scale one,
		// which replaces the zero scale SetItem gave them.
		for (int i = 0; i < allCardGameObjs.Count; i++)
		{
			
		
		if(i == cureentIndex)
		{
			
			allCardGameObjs[cureentIndex].GetComponent<SliderItemDataSet> ().nowGameobject.transform.localScale = midMedelScale;
			}else
		{
			
			allCardGameObjs[i].GetComponent<SliderItemDataSet> ().nowGameobject.transform.localScale = Vector3.one;
			
		}
		}
	}
	
	

	public void InitPanel (int midCount)
	{
		modelParentPrefab.gameObject.SetActive (false);
		
		// midCount must be a valid key, since DisAbleModel and SetMidModelScale index by it.
		cureentIndex = midCount;
		
		//set all of the gameobjects
		for (int i = 0; i < dragOffsetPrefabItemNames.Keys.Count; i++) {
		
			//instantiate a model
			GameObject item = Instantiate (modelParentPrefab) as GameObject ;
			//create item for scroll view to move
			item.transform.parent = centerchild.transform;
			
			item.name = i.ToString ();
			
			if (i < cureentIndex) {
				
				// Both branches place item i at (i - midCount) * itemWidth. With midCount 2 and
				// width 125, item 0 sits at -250 and item 4 at 250.
				item.transform.localPosition = new Vector3 (-(cureentIndex - i) * itemWidth, 0, 0);
				
			} else if (i == cureentIndex) {
				item.transform.localPosition = Vector3.zero;
				
			} else if (i > cureentIndex) {
				
				item.transform.localPosition = new Vector3 ((i - cureentIndex) * itemWidth, 0, 0);
				
			}
			
			
			item.transform.localScale = Vector3.one;
			item.SetActive (true);
			
			allCardGameObjs.Add (item);
			
			// Looks up key i, so the dictionary keys must be 0 to Count - 1 or the lookup throws.
			item.GetComponent<SliderItemDataSet>().SetItem(dragOffsetPrefabItemNames[i]);
		
		}
		//default to disable midback model
		DisAbleModel (cureentIndex);
		//setting callback to the event that set the transform if model moved
		centerchild.onCenter = OnCenterFinished;
		
	}
}
