/*
 * Serializable tail item: purchase state, level and topLevel, display data and JSON skills.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class Tail {

    public int id;
    public string name;
    public bool isBought;
    public int level;
    public int topLevel;
    public string desc;
    public string image;

    public string model;
	
	//attr types
	public JsonData skills;
}
