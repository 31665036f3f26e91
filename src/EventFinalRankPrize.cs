/*
 * Serializable prize list for an event's rank range, from rankStart to rankEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using Dal.ProtobufModel;

[System.Serializable]
public class EventFinalRankPrize 
{
	public int eventId;
	public int rankStart;
	public int rankEnd;	
	public IList<EventPrize> rankPrize = null;
}
