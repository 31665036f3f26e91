/*
 * Builds five pets in memory from parallel arrays and stores only the used pet's id in
 * PlayerPrefs; skills are held as JSON and returned as string arrays.
 */
using System.Collections.Generic;
using LitJson;
using PreviewLabs;

public class PetService : IPetService
{
	private static string USED_PET_ID_KEY = "USED_PET_ID_KEY";
	/// <summary>
	/// NAMES and SKILLS are parallel: index i gives pet 100+i its name and its single skill, so
	/// both arrays need the same length.
	/// </summary>
	private static string[] NAMES = { "火焰兔", "泡泡鱼", "叶叶龟", "闪电鸟", "岩岩熊" };
	private static string[] SKILLS = { "s060", "s024", "s050", "s051", "s023" };
	private List<Pet> pets = new List<Pet>();

	// Pets 100-104 (model "pets/pet"+id); pet 100 is the one given at the start.
	public PetService()
	{
		for (int i = 0; i < NAMES.Length; i++)
		{
			Pet pet = new Pet();
			pet.id = 100 + i;
			pet.name = NAMES[i];
			pet.model = "pet" + pet.id;
			pet.image = "chongwu_" + pet.id;
			pet.level = 1;
			pet.owned = i == 0;
			// For pet 100 this builds the text ["s060"] and parses it into a one-element JSON
			// array.
			pet.skills = JsonMapper.ToObject("[\"" + SKILLS[i] + "\"]");
			pets.Add(pet);
		}
	}

	private string[] GetSkills(Pet pet)
	{
		return pet == null ? null : JsonMapper.ToObject<string[]>(pet.skills.ToJson());
	}

	public IList<Pet> GetAllPets()
	{
		return pets;
	}

	public Pet GetPet(int id)
	{
		return pets.Find(pet => pet.id == id);
	}

	public Pet GetUsedPet()
	{
		// With no stored id, or an id no pet has, the result is null, and GetNowUsedPetSkills then
		// returns null.
		return PlayerPrefs.HasKey(USED_PET_ID_KEY) ? GetPet(PlayerPrefs.GetInt(USED_PET_ID_KEY)) : null;
	}

	public void SetDefaultPet(int id)
	{
		PlayerPrefs.SetInt(USED_PET_ID_KEY, id, true);
	}

	public string[] GetNowUsedPetSkills()
	{
		return GetSkills(GetUsedPet());
	}

	public string[] GetPetSkillsWithID(int id)
	{
		return GetSkills(GetPet(id));
	}
}
