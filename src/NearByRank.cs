/*
 * Serializable ranks around the user: higher and lower EventRank lists plus userSelf.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;
using Dal.ProtobufModel;

[System.Serializable]
public class NearByRank : Serializable 
{
	public IList<EventRank> higherRanks; // all high than userSelf
	public IList<EventRank> lowerRanks;
	public EventRank userSelf;
}
