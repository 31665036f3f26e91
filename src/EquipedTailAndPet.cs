using UnityEngine;
/// <summary>
/// Equiped tail and pet.
/// 
/// This script manages the main page's equiped tail and pet gameObject refresh.
/// </summary>
public class EquipedTailAndPet:MonoBehaviour
{
	private GameObject tailObj;//tail object
	private GameObject petObj;//pet object

	public EquipedTailAndPet ()
	{
	}

	void Start ()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_EQUIPED_TAIL_AND_PET_REFRESH);
		// Child 0 must be the tail slot and child 1 the pet slot, each with its icon sprite at
		// child 0 and its label at child 1.
		tailObj = transform.GetChild (0).gameObject;
		petObj = transform.GetChild (1).gameObject;
	}

	void Update ()
	{
	}
	//Called when refresh the tail and pet
	void RefreshEquipedTailAndPet ()
	{
		
			// The labels are fetched before the null checks, so both slots need this child layout
			// even when hidden.
			UILabel tailLabel = tailObj.transform.GetChild (1).GetComponent<UILabel> ();
	Tail dataTail = ServiceFactory.SharedFactory.GetTailService().GetUsedTail();
		if (dataTail != null) {
			tailObj.SetActive (true);
			// The pet slot moves right when a tail is shown and left to -210 to fill the space
			// when there is none.
			petObj.transform.localPosition = new Vector3 (-45, 0, 0);
			tailLabel.text = dataTail.name;
			tailObj.transform.GetChild (0).GetComponent<UISprite> ().spriteName = dataTail.image;
		} else {
			tailObj.SetActive (false);
			petObj.transform.localPosition = new Vector3 (-210, 0, 0);
		}
			UILabel petLabel = petObj.transform.GetChild (1).GetComponent<UILabel> ();
	Pet dataPet = ServiceFactory.SharedFactory.GetPetDataService().GetUsedPet();
		if (dataPet != null) {
			petObj.SetActive (true);
			petLabel.text = dataPet.name;
			petObj.transform.GetChild (0).GetComponent<UISprite> ().spriteName = dataPet.image;

		} else {
			petObj.SetActive (false);
		}
		

	}
}
