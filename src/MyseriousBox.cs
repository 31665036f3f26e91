using UnityEngine;
using LitJson;

[System.Serializable]
/// <summary>
/// This is the Mysterious Box.
/// </summary>
public class MyseriousBox {
    public int id;
	public string desc;
    /// <summary>
    /// skill is untyped LitJson data, so its shape is checked where it is read.
    /// </summary>
    public JsonData skill;
}
