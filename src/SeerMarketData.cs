/*
 * Holds one market entry's display name, description, price and reward value.
 */
using UnityEngine;


public class SeerMarketData {
	public string name;
	public string desc;
	public int price;
	public int value;
	
	public SeerMarketData(string _name, string _desc, int _price, int _value){
		
		name = _name;
		desc = _desc;
		price = _price;
		value = _value;
		
	}
}
