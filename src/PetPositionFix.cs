/*
 * Places the player's pet model at a fixed offset inside a new container under the player's child
 * 3. If no pet is in use, pet 100 is set as the default. The model is pets/pet100 while the guide
 * index is 0, and otherwise the used pet's prefab.
 */
using UnityEngine;

public class PetPositionFix : MonoBehaviour {
	public void SetupPetPosition(){
		Pet usedPet = ServiceFactory.SharedFactory.GetPetDataService().GetUsedPet();
		if(usedPet == null){
			ServiceFactory.SharedFactory.GetPetDataService().SetDefaultPet(100);
			// After the default is set, the used pet is read again, so the check below sees the
			// new value.
			usedPet	= ServiceFactory.SharedFactory.GetPetDataService().GetUsedPet();
		}

		bool isGuide = ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() == 0;
		if(usedPet != null || isGuide)
		{
			GameObject container = new GameObject("petContainer");
			container.transform.parent = Player.sharedPlayer().transform.GetChild(3);
			container.transform.localPosition = Vector3.zero;

			GameObject petModel = null;
			if(isGuide){
				petModel = (GameObject)Instantiate(Resources.Load("pets/pet100"));
			}else{
				petModel = (GameObject) Instantiate(Resources.Load("pets/pet" + usedPet.id));
			}
			
			petModel.transform.parent = container.transform;
			// The offset is fixed and is the same for every pet.
			petModel.transform.localPosition = new Vector3(-0.99f, 0.75f, -1.15f);


		}
	}
}
