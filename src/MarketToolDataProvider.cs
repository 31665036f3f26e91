/*
 * Builds a new list of six fixed market entries on every call, so a caller that edits its list or
 * entries leaves later calls unchanged; each entry's id equals its list index.
 */
using System.Collections.Generic;

namespace SeerData.Service
{
	// Index = market slot. costType: t008 coins, t009 diamonds, t010 money.
	public static class MarketToolDataProvider
	{
		public static IList<MarketToolData> GetAllMarketToolData()
		{
			return new List<MarketToolData>()
			{
				new MarketToolData(0, "多重召唤", "开局召唤多只宠物助阵", "t010", "2", 99),
				new MarketToolData(1, "酷炫光芒", "开局尾巴光芒加成", "t010", "2", 99),
				new MarketToolData(2, "无敌胶囊", "获得一次护盾保护", "t008", "1000", 99),
				new MarketToolData(3, "磁铁胶囊", "自动吸取附近的赛尔豆", "t008", "1000", 99),
				new MarketToolData(4, "开局冲刺", "开局高速冲刺一段距离", "t008", "2000", 99),
				new MarketToolData(5, "双倍得分", "本局得分翻倍", "t009", "20", 99)
			};
		}
	}
}
