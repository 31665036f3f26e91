/*
 * Fills the market tool slots from the market tool data. Start writes each row's price, name and
 * description into the labels of the child with the same index. ToolCount writes one row's
 * limitCount into that slot's count label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Holoville.HOTween;
using Holoville;
using ConstKey;
using USpeedUI;
using BH;
using MM;
using SeerData.Service;

public class SeerMarketToolDisplay : MonoBehaviour
{
	#region PUBLIC_METHODS
	void Start()
	{
		IList<MarketToolData> alltools=MarketToolDataProvider.GetAllMarketToolData();
		for(int i=0;i<alltools.Count;i++)
		{
			MarketToolData data=alltools[i];
			// Child i must be the slot for row i, and there must be at least as many children as
			// rows, or GetChild throws.
			GameObject itemKind=transform.GetChild(i).gameObject;
			GameObject marketToolPrice = itemKind.transform.GetChild (  2 ).GetChild (  0 ).gameObject;
			//价格
			marketToolPrice.GetComponent<UILabel> ().text=""+data.price;
			//名字
			GameObject marketToolName = itemKind.transform.GetChild (  3 ).gameObject;
			marketToolName.GetComponent<UILabel> ().text=data.name;
			//描述
			GameObject marketToolDescription = itemKind.transform.GetChild (  4 ).gameObject;
			marketToolDescription.GetComponent<UILabel> ().text=data.desc;
		}
	}
	
	public void ToolCount(int index)
	{
		GameObject itemKind=transform.GetChild(index).gameObject;
		GameObject marketToolCount = itemKind.transform.GetChild (  1 ).gameObject;
		IList<MarketToolData> alltools=MarketToolDataProvider.GetAllMarketToolData();
			// Shows the row's limit, not the player's owned count.
			marketToolCount.transform.GetChild ( 0 ).GetComponent<UILabel>().text= alltools[index].limitCount + "";
	}
	#endregion
}
