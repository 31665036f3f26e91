/*
 * Pet data with JSON skills, plus BuyPetData, which gives a pet id, a buyCount and a buyType for a
 * purchase.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class Pet {
	public string name;
	public int id;
	public int quality;
	public string model;
	public string desc;
	public string image;
	public JsonData skills;
	public int level;
	public bool owned;
}

public class BuyPetData
{
	public int id;
	public int buyCount;
	public int buyType;
}
