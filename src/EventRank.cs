/*
 * Serializable rank row: event score, scoreMultiple, the ranked User and their TeamMember list.
 */
using System;
using System.Collections.Generic;
using Dal.ProtobufModel;
using ProtoBuf;

[System.Serializable]
public class EventRank : Serializable
{
	public int eventId;
	public int eventScore;
	public User user;
	public float scoreMultiple;
	public IList<TeamMember> team;
}
