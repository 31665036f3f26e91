/*
 * Configures the pet slider manager on the fifth child, feeds it the last five pets from the pet
 * data service, and builds the panel centered on the third.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SeerPetSelectedManager : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		
		UI3dDragSliderManager manager = transform.GetChild (4).gameObject.GetComponent<UI3dDragSliderManagerForPet> ();
		
		//search scrollview and new centeron items
		manager.mScrollView = manager.transform.GetChild (1).GetComponent<UIScrollView> ();
		
		manager.centerchild = manager.transform.GetChild (1).GetChild (0).GetComponent<UICenterOnChild> ();
		
		manager.bigmodelParentParent = manager.transform.GetChild (2).gameObject;
		manager.modelParentPrefab = manager.transform.GetChild (1).GetChild (0).GetChild (0).gameObject;
		// bigModelScale sizes the large copy of the centered pet; midMedelScale sizes the centered
		// item's small model in the strip.
		manager.itemWidth = 150;
		manager.bigModelScale = new Vector3 (2.5f, 2.5f, 2.5f);
		manager.midMedelScale = new Vector3 (1.4f, 1.4f, 1.4f);
		
		
		
		IList<Pet> petlist = ServiceFactory.SharedFactory.GetPetDataService().GetAllPets();
		
		List<Pet>pets = new List<Pet>();
		
		// Starts at Count minus five, so fewer than five pets gives a negative index and throws.
		// With seven pets it takes indices 2 to 6.
		for(int i = petlist.Count -5;i < petlist.Count ;i++)
		{
			pets.Add(petlist[i]);
		}
		
		Dictionary<int,PrefabsInstantiateBaseData> test = new Dictionary<int,PrefabsInstantiateBaseData> ();
		
		
		for (int i = 0; i< pets.Count; i++)
		{	
			 PrefabsInstantiateBaseData basdata = new PrefabsInstantiateBaseData();
			
			basdata.offsetPrefabName = "UI/Pet/PetFront"+pets[i].id;
			basdata.modelPrefabName = "pets/"+pets[i].model;
			basdata.pet = ServiceFactory.SharedFactory.GetPetDataService().GetPet(pets[i].id);
			
			test.Add(i,basdata);
			
		}
		manager.dragOffsetPrefabItemNames = test;
		
		// Index 2 is the middle of the five items, which start at x = -300, -150, 0, 150 and 300.
		manager.InitPanel (2);
		
	}
	
	// Update is called once per frame
	void Update () {
		
	
		
	}
}
