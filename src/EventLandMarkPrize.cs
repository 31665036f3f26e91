/*
 * Serializable landmark prize: a markPrize list paired with a markCount for one event.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

[System.Serializable]
public class EventLandMarkPrize : Serializable
{
	public int eventId;
	public int markCount;
	public IList<EventPrize> markPrize;
	
}
