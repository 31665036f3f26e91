/*
 * Event record that implements Serializable, so Serializer can turn it into bytes and back.
 * Serializer walks its public fields in the order reflection returns them. Adding, removing or
 * reordering fields therefore changes the byte layout that writer and reader must share. The five
 * character score multiples are fixed numbered field pairs, 0 to 4, not a list.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;
using Dal.ProtobufModel;

[System.Serializable]
public class EventInfo : Serializable
{
	public int eventId;
	public string name;
	public string desc;
	public string ruleDesc;
	public System.DateTime startDate;
	public System.DateTime endDate;
	public int eventType;
	public string markType;
	
	public IList<EventLandMarkPrize> eventLandMarkPrize;	
	public IList<EventFinalRankPrize> eventFinalRankPrize;
	public string eventBackGroundName;	
	
	public int limitCount;
	public int limitType;
	
	public int dailyStartTimeHhour;
	public int dailyStartTimeMinute;
	public int dailyEndTimeHour;
	public int dailyEndTimeMinute;
	public int scoreMutipleCharacterId0;
	public float characterScoreMutiple0;
	public int scoreMutipleCharacterId1;
	public float characterScoreMutiple1;
	public int scoreMutipleCharacterId2;
	public float characterScoreMutiple2;
	public int scoreMutipleCharacterId3;
	public float characterScoreMutiple3;
	public int scoreMutipleCharacterId4;
	public float characterScoreMutiple4;
	public int activeType;
	public string lvMap;
}
