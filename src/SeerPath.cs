/*
 * Extends Path so that each CorrectPath call, after the base step, gives the road and the scenery
 * one randomly chosen texture each and shows one random child of modelParent. Every object in a
 * group receives the same texture. Paths under two specific parent names also move two boxes to a
 * fixed local position.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeerPath : Path {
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
	public override void CorrectPath ()
	{
		base.CorrectPath ();
		
		if (road != null)
		{
			// Integer Random.Range excludes the maximum, so with 3 textures tIndex is 0, 1 or 2;
			// roadTextures must be non-empty whenever road is set.
			int tIndex = Random.Range (0, roadTextures.Count);
			for (int i = 0; i < road.Count; i++) 
			{
				MeshRenderer renderer = road[i].GetComponent<MeshRenderer>();
				renderer.material.mainTexture = roadTextures[tIndex];
			}
		}
		
		if (sence != null)
		{
			// Picked independently of the road, so road and scenery textures can differ;
			// senceTextures must be non-empty whenever sence is set.
			int tIndex = Random.Range (0, senceTextures.Count);
			for (int i = 0; i < sence.Count; i++) 
			{
				MeshRenderer renderer = sence[i].GetComponent<MeshRenderer>();
				renderer.material.mainTexture = senceTextures[tIndex];
			}
		}

		if (modelParent != null)
		{
			// Exactly one child ends up active and all others inactive; for example, with 4
			// children and tIndex 2, only child 2 shows.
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
		 /*全屏飞行时修改箱子位置*/
		if(this.gameObject.transform.parent.name == "seer_road_1_men")
		{
            Debug.LogError("jinru");
			// Children 1 and 2 of the parent's second child both get the same fixed local
			// position.
			this.transform.parent.GetChild(1).GetChild(1).transform.localPosition =  new Vector3(0.01f, 3.51f, -115.9f);
			this.transform.parent.GetChild(1).GetChild(2).transform.localPosition =  new Vector3(0.01f, 3.51f, -115.9f);

		}
		/*全屏飞行时修改箱子位置*/
		if(this.gameObject.transform.parent.name == "seer_road_1_qianmen")
		{
            Debug.LogError("jinru");
			this.transform.parent.GetChild(1).GetChild(1).transform.localPosition =  new Vector3(0.01f, 3.51f, -115.9f);
			this.transform.parent.GetChild(1).GetChild(2).transform.localPosition =  new Vector3(0.01f, 3.51f, -115.9f);
		}
	}
}
