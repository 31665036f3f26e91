/*
 * Contract for listing pets, fetching one by id, choosing the used pet and reading skills.
 */
using System.Collections.Generic;

public interface IPetService
{
	IList<Pet> GetAllPets();
	Pet GetPet(int id);
	Pet GetUsedPet();
	void SetDefaultPet(int id);
	string[] GetNowUsedPetSkills();
	string[] GetPetSkillsWithID(int id);
}
