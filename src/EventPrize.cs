/*
 * Type-and-count prize; the empty constructor lets Serializer.BytesToObject create instances.
 */
using System;

using ProtoBuf;

[System.Serializable]
public class EventPrize : Serializable
{
	public string type; // gold
	
	public int count = 0; // num
	
	public EventPrize(){}
	
	public EventPrize(string aType, int aCount)
	{
		type = aType;
		count = aCount;
	}
}
