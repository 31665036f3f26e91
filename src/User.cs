/*
 * With name "ab" and Stats set, Serializer writes 4 + (4+2) + (4+20) = 34 bytes.
 */
using System;

using ProtoBuf;
using Dal.ProtobufModel;

[System.Serializable]
public class User : Serializable
{
	public int id;
	public string name;
	public Stats stats;
}
