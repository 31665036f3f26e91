/*
 * Two ints, so Serializer writes each team member as 8 bytes.
 */
using System;

using ProtoBuf;

[System.Serializable]
public class TeamMember : Serializable
{
	public int characterId;
	public int topStar;
}
