/*
 * Builds a new list of six market entries on every call. An entry's position is the item index
 * used by the market buttons and display, which read only the first five.
 */
using UnityEngine;
using System.Collections;





public class SeerMarketDataProvider : MonoBehaviour {
	
	
	public static ArrayList GetMarketlistDatas()
	{
		SeerMarketData kuxuancube = 
			new SeerMarketData("酷炫礼包","包含10个多重召唤,10个酷\n炫光芒,以及18888个豆",15,1);
	
		SeerMarketData chaozhicube =
			new SeerMarketData("超值礼包","包含3个双倍得分,3个开\n局冲刺,以及1888个豆",3,1);
		SeerMarketData four000cube =
			new SeerMarketData("4000颗","4000赛尔豆",2,4000);
		SeerMarketData two50000cube =
			new SeerMarketData("25000颗","25000赛尔豆",10,25000);
		SeerMarketData six00cube =
			new SeerMarketData("60000颗","60000赛尔豆",18,60000);
		
		SeerMarketData baozoucube =
			new SeerMarketData("暴走礼包","包含5个无敌胶囊,5个磁\n铁胶囊,以及6888个豆",8,1);
		
		// Gift bundles carry value 1; their actual rewards are fixed in the pay success handlers.
		return new ArrayList(){kuxuancube,chaozhicube,four000cube,two50000cube,six00cube,baozoucube};
		
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
