/*
 * Plain data record for one market item: id, name, description, cost type code, price held as a
 * string, and limit count.
 */
namespace SeerData.Service
{
	public class MarketToolData
	{
		public int id;
		public string name;
		public string desc;
		public string costType;
		public string price;
		public int limitCount;

		public MarketToolData(int _id, string _name, string _desc, string _costType, string _price, int _limitCount)
		{
			id = _id;
			name = _name;
			desc = _desc;
			costType = _costType;
			price = _price;
			limitCount = _limitCount;
		}
	}
}
