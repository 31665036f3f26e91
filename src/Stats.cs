/*
 * Five ints, so Serializer writes a Stats as exactly 20 bytes.
 */
using System;

using ProtoBuf;

[System.Serializable]
public class Stats : Serializable
{
	public int maxDist;
	public int maxScore;
	public int maxLevel;
	public int cardCount;
	public int maxStar;
}
