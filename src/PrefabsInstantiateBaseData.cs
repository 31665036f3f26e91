using UnityEngine;

public class PrefabsInstantiateBaseData 
{
	//store the two stage offset name
	public string offsetPrefabName;
	public string modelPrefabName;
	
	/// <summary>
	/// SetItem copies these onto the slider item. SeerPetSelectedManager fills only pet, and
	/// Testmanager fills neither.
	/// </summary>
	public Card card;
	public Pet pet;
	
}
