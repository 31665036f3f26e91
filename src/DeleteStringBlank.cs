/*
 * Returns, in order, the words that hold more than whitespace; the kept words are returned
 * untrimmed.
 */
using System.Collections.Generic;

public static class DeleteStringBlank
{
	public static string[] DeleteBlank(string[] words)
	{
		List<string> kept = new List<string>();
		foreach (string word in words)
		{
			if (word.Trim().Length > 0)
				kept.Add(word);
		}
		return kept.ToArray();
	}
}
