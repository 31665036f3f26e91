/*
 * Writes the price and description of the first five market entries into the labels of this
 * object's first five children, so child order must match list order.
 */
using UnityEngine;
using System.Collections;

public class SeerMarketStaticDisplay : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		IList market = SeerMarketDataProvider.GetMarketlistDatas();
		
		
	
		for(int i = 0;i<5;i++)
		{
			SeerMarketData temp = market[i] as SeerMarketData;
			GameObject tempgo = transform.GetChild(i).gameObject;
			tempgo.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = temp.price.ToString()+" 元";
			tempgo.transform.GetChild(1).gameObject.GetComponent<UILabel>().text = temp.desc;
			{	
				// Only the coin packs, indices 2 to 4, repeat the price in a nested label.
				if(i >= 2)
				{
					tempgo.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text = temp.price.ToString()+" 元";
				}
				
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
