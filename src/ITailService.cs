/*
 * Contract for listing tails, fetching one by id, and reading tail skills.
 */
using System.Collections.Generic;

public interface ITailService
{
	Tail GetUsedTail();
	IList<Tail> GetAllTails();
	Tail GetTail(int tailId);
	string[] GetNowUsedTailSkills();
	string[] GetNowClicleTailSkillsWithID(int id);
}
