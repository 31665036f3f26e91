using LitJson;
using UnityEngine;

public static class PlayerDataProvider
{
	private static JsonData players;

	// Indexed by character id; ids without a character are null.
	public static JsonData getPlayers()
	{
		if (players == null)
		{
			players = JsonMapper.ToObject(((TextAsset)Resources.Load("players")).text);
		}
		return players;
	}
}
