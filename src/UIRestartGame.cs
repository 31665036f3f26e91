using UnityEngine;

public class UIRestartGame : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	/// <summary>
	/// Reloads the fixed scene "templevel1".
	/// </summary>
	void OnClick()
	{
		Application.LoadLevel("templevel1");
	}
}
