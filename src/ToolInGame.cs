/*
 * In-game tool definition; each toolData entry gives a costType, a price and a float value.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ToolInGame
{
	public int id;
	public TOOL_TYPE toolType;
	
	public string name;
	public string disc;
	
	public IList<ToolInGameData> toolData;
}

[System.Serializable]
public class ToolInGameData
{
	public int costType;
	public int price;
	public float value;
}
