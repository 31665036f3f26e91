using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Same random reskin as SeerPath.CorrectPath, but without a base call or repositioning. It runs
/// only when Activate is called.
/// </summary>
public class SeerPathSkinManager : MonoBehaviour {
	/*
	 * Use road and sence resposively
	 */
	public List<GameObject> road;
	public List<Texture> roadTextures;
	
	public List<GameObject> sence;
	public List<Texture> senceTextures;
	
	/*
	 * Use modelParent for path model mapper, just like trafficlight and Rope.
	 */ 
	public GameObject modelParent;
	
	public void Activate()
	{	
		if (road != null)
		{
			// One shared pick keeps all road pieces consistent. An empty texture list with a set
			// road list cannot be indexed.
			int tIndex = Random.Range (0, roadTextures.Count);
			for (int i = 0; i < road.Count; i++) 
			{
				MeshRenderer renderer = road[i].GetComponent<MeshRenderer>();
				renderer.material.mainTexture = roadTextures[tIndex];
			}
		}
		
		if (sence != null)
		{
			int tIndex = Random.Range (0, senceTextures.Count);
			for (int i = 0; i < sence.Count; i++) 
			{
				MeshRenderer renderer = sence[i].GetComponent<MeshRenderer>();
				renderer.material.mainTexture = senceTextures[tIndex];
			}
		}
		
		if (modelParent != null)
		{
			// Random.Range with ints excludes the upper bound, so every child index can be chosen.
			int tIndex = Random.Range (0, modelParent.transform.childCount);
			for(int i = 0; i<modelParent.transform.childCount;i++)
			{
				if(i==tIndex)
				{
					modelParent.transform.GetChild(tIndex).gameObject.SetActive(true);
				}
				else
				{
					modelParent.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
