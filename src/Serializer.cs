/*
 * Converts objects that implement an interface named Serializable to a compact byte layout and
 * back, using reflection. ObjectToBytes writes every public instance field in the order GetFields
 * returns them, recursing into nested Serializable objects and lists, and Combine joins the
 * pieces. BytesToObject walks the target type's fields in that same order with a moving offset, so
 * both sides must see the same field list. Length headers are read by GetLengthFromBytes, which
 * rejects lengths that run past the data.
 */
using System;
using System.Collections;
using System.Reflection;
using ProtoBuf;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


public static class Serializer {
	
	// Basic rule of serialization
	// Public instance fields are written one after another
	// int, float and DateTime values are written as big endian byte arrays
	// string, Serializable and list members are written as "Header_Value"
	// Header is a 4 bytes length, big endian byte array
	// Value is serialized byte data of the member, list children each having their own Header+Value
	
	public static byte[] ObjectToBytes(object obj)
		{
			System.Type type = obj.GetType();
			// Only public instance fields take part; properties and static or private fields are
			// skipped.
			System.Reflection.FieldInfo[] members = type.GetFields(System.Reflection.BindingFlags.Public
		                                                         | System.Reflection.BindingFlags.Instance);
			// One byte chunk per field, filled in field order and joined at the end by Combine.
			byte[][] temp = new byte[members.Length][];
			
		
			for(int i = 0; i < members.Length; i++)
			{
				//Get member value.
				object value = members[i].GetValue(obj);
				
				if(members[i].FieldType == typeof(int)) // if int type
				{
					temp[i] = BitConverter.GetBytes((int)value);
					// BitConverter follows the machine's byte order, so on little-endian hardware
					// the bytes are reversed to big endian; for example, 258 is written as 00 00
					// 01 02.
					if(BitConverter.IsLittleEndian)
					{
						Array.Reverse(temp[i]);
					}
				}
				else if(members[i].FieldType == typeof(float)) // if float type
				{
					// Floats take the same 4-byte big-endian form as ints.
					temp[i] = BitConverter.GetBytes((float)value);
					if(BitConverter.IsLittleEndian)
					{
						Array.Reverse(temp[i]);
					}
				}
                else if (members[i].FieldType == typeof(System.DateTime)) // if DateTime type
                {
                    DateTime dt = (System.DateTime)value;
                    TimeSpan timeSpan = new TimeSpan();
                    timeSpan = dt.Subtract(new System.DateTime(1970, 1, 1));
					// The value becomes whole milliseconds since 1970-01-01 minus 28,800,000 ms
					// (eight hours), so sub-millisecond ticks are dropped; for example, 1970-01-01
					// 08:00 is written as 0.
					long tempDateTimeValue = timeSpan.Ticks / 10000 - 8 * 3600 * 1000;
			
					// The long gives an 8-byte field, which BytesToObject reads back with ToInt64.
					temp[i] = BitConverter.GetBytes(tempDateTimeValue);
					if(BitConverter.IsLittleEndian)
					{
						Array.Reverse(temp[i]);
					}
                }
				else if(members[i].FieldType == typeof(string)) // if string type
				{
					// A null string is written as a bare 4-byte zero header. An empty string also
					// gets header 0, and both read back as null.
					if(value == null)
					{
						byte[] tempZero = BitConverter.GetBytes(0);
						
						if(BitConverter.IsLittleEndian)
						{
							Array.Reverse(tempZero);
						}
						
						temp[i] = tempZero;
						
					}
					else
					{
						// The header counts UTF-8 bytes, not characters: "é" gives header 2
						// followed by its two bytes.
						byte[] tempString = System.Text.Encoding.UTF8.GetBytes(value.ToString());
						byte[] tempSize = BitConverter.GetBytes(tempString.Length);
					
						if(BitConverter.IsLittleEndian)
						{
							Array.Reverse(tempSize);
						}
					
						temp[i] = CombineBecomeOne(tempSize,tempString);
					}
				}
				else if (members[i].FieldType.GetInterface("Serializable") != null) // if Serializable type
				{
					// Nested Serializable objects use the same header scheme; the header holds the
					// length of the recursive ObjectToBytes result.
					if(value == null)
					{
						byte[] tempZero = BitConverter.GetBytes(0);
						
						if(BitConverter.IsLittleEndian)
						{
							Array.Reverse(tempZero);
						}
						
						temp[i] = tempZero;
						
					}
					else
					{
						byte[] tempObject = ObjectToBytes(value);
						byte[] tempSize = BitConverter.GetBytes(tempObject.Length);
					
						if(BitConverter.IsLittleEndian)
						{
							Array.Reverse(tempSize);
						}
					
						temp[i] = CombineBecomeOne(tempSize,tempObject);
					}
				}
				else if (IsListType(members[i].FieldType))
				{
					// A null list writes header 0, which BytesToObject turns into an empty list
					// rather than null.
					if(value == null) // if list type and it's null
					{
						byte[] tempZero = BitConverter.GetBytes(0);
						
						if(BitConverter.IsLittleEndian)
						{
							Array.Reverse(tempZero);
						}
						
						temp[i] = tempZero;
						
					}
					else // if list type and it's not null
					{
						IList list = (IList)value;
						// Sized for every element, though only the first j slots get filled when
						// children are skipped.
						byte[][] listTemp = new byte[list.Count][];
						int j = 0;
						int listTotalSize = 0;
						
						foreach(object o in list)
						{
							// Children that do not implement Serializable are logged and left out
							// of both the data and listTotalSize.
							if(o.GetType().GetInterface("Serializable") == null)
							{
								Debug.LogError("list child is not Serializable!!!");
                            }
                            else
                            {
                                byte[] tempNT = ObjectToBytes(o);
                                byte[] tempNTSize = BitConverter.GetBytes(tempNT.Length);

                                if (BitConverter.IsLittleEndian)
                                {
                                    Array.Reverse(tempNTSize);
                                }

                                listTemp[j] = CombineBecomeOne(tempNTSize, tempNT);
                                // Each child adds its own 4-byte header plus its bytes to the list
                                // header total.
                                listTotalSize += tempNT.Length + 4;
                                Debug.Log("child total length " + (tempNT.Length + 4));
                                ++j;
                            }
						}
				
						// The list header holds the byte total of all children with their headers:
						// two 8-byte children give 24, followed twice by 00000008 and 8 bytes.
						byte[] tempSize = BitConverter.GetBytes(listTotalSize);
				
						if(BitConverter.IsLittleEndian)
						{
							Array.Reverse(tempSize);
						}
				
						// Take(j) keeps only the filled slots, so skipped children leave no null
						// arrays for Combine.
						byte[] tempRcd = Combine(listTemp.Take(j).ToArray());
									
						temp[i] = CombineBecomeOne(tempSize, tempRcd);
						
                        Debug.Log("list total size " + listTotalSize);
					}
						
				}
				else
				{
					// Unsupported field types add no bytes; BytesToObject also consumes none for
					// them, so the offsets stay aligned.
					Debug.LogError("Unknown Type in serialization! " + members[i].FieldType + " of name " + members[i].Name);
					Debug.LogError("list " + (value as IList));
					temp[i] = new byte[0];
				}
			}
		
		
			// Field chunks are joined in field order with no overall header.
			return Combine(temp);
		}
		
		/// <summary>
		/// Inverse of ObjectToBytes: builds an importType instance and fills its fields from the
		/// bytes in field order.
		/// </summary>
		public static object BytesToObject(byte[] importBytes, System.Type importType)
		{
			// An empty array yields null instead of an instance.
			if(importBytes.Length <= 0)
			{
				return null;
			}
			System.Reflection.FieldInfo[] members = importType.GetFields(System.Reflection.BindingFlags.Public
		                                                          | System.Reflection.BindingFlags.Instance);
			
            // Activator.CreateInstance needs a public parameterless constructor on importType.
            object instance = Activator.CreateInstance(importType);
            FieldInfo[] importMembers = members;
            // i is the read offset into importBytes, advanced by each field's fixed width or by
            // its header plus length.
            int i = 0;
			
            for (int j = 0; j < members.Length; j++)
            {
                    if (members[j].FieldType == (typeof(int)))
                    {
                        byte[] tempINT = new byte[4];

                        Array.Copy(importBytes, i, tempINT, 0, 4);

                        // Ints and floats take exactly 4 bytes at the offset and are flipped back
                        // from big endian on little-endian machines.
                        if (BitConverter.IsLittleEndian)
                        {
                            Array.Reverse(tempINT);
                        }

                        int tempA = BitConverter.ToInt32(tempINT, 0);

                        importMembers[j].SetValue(instance, BitConverter.ToInt32(tempINT, 0));

                        i += 4;

                    }
                    else if (members[j].FieldType == (typeof(float)))
                    {
                        byte[] tempFlt = new byte[4];

                        Array.Copy(importBytes, i, tempFlt, 0, 4);

                        if (BitConverter.IsLittleEndian)
                        {
                            Array.Reverse(tempFlt);
                        }

                        float tempB = BitConverter.ToSingle(tempFlt, 0);

                        importMembers[j].SetValue(instance, BitConverter.ToSingle(tempFlt, 0));

                        i += 4;
                    }
                    else if (members[j].FieldType == (typeof(System.DateTime)))
                    {
                        byte[] tempDateTime = new byte[8];

                        Array.Copy(importBytes, i, tempDateTime, 0, 8);

                        if (BitConverter.IsLittleEndian)
                        {
                            Array.Reverse(tempDateTime);
                        }

						// Reverses the writer: milliseconds plus 28,800,000, times 10,000 ticks
						// per millisecond, added to 1970-01-01; a stored 0 reads back as
						// 1970-01-01 08:00.
						long ticksValue = (BitConverter.ToInt64(tempDateTime, 0) + 8 * 3600 * 1000) * 10000;
						
						System.TimeSpan timeSpanValue = new System.TimeSpan(ticksValue);

						System.DateTime offset = new System.DateTime(1970, 1, 1);
						
						System.DateTime dateTimeValue = offset.Add(timeSpanValue);

                        importMembers[j].SetValue(instance, dateTimeValue);

                        i += 8;
                    }
                    else if (members[j].FieldType == (typeof(string)))
					{
                        // The 4-byte header is consumed even when it is zero.
                        int amount = GetLengthFromBytes(importBytes, i);
                        i += 4;

                        // Zero length skips the field and leaves its null default, so empty and
                        // null strings both come back null.
                        if(amount == 0) // empty string
                        {
                            continue;
                        }

                        byte[] temp2 = new byte[amount];

                        Array.Copy(importBytes, i, temp2, 0, amount);

                        importMembers[j].SetValue(instance, System.Text.Encoding.UTF8.GetString(temp2));
                        i += amount;

                    }
                    else if (members[j].FieldType.GetInterface("Serializable") != null) // if Serializable type
                    {

                        int amount = GetLengthFromBytes(importBytes, i);
                        i += 4;

                        // A zero header leaves the nested field null.
                        if (amount == 0) // empty object
                        {
                            continue;
                        }

                        byte[] temp2 = new byte[amount];

                        Array.Copy(importBytes, i, temp2, 0, amount);

                        // The value bytes are copied out and parsed recursively against the
                        // field's own type.
                        importMembers[j].SetValue(instance, BytesToObject(temp2, members[j].FieldType));
                        i += amount;

                    }
                    else if (IsListType(members[j].FieldType)) // if list type of Serializable child type
                    {
                        // IsListType guarantees a generic IList<T> or List<T>, so the first
                        // generic argument is the element type.
                        Type itemType = members[j].FieldType.GetGenericArguments()[0];

                        Type listType = typeof(List<>).MakeGenericType(itemType); //create list of items

                        // A List<T> is built through its parameterless constructor and fits both
                        // IList<T> and List<T> fields.
                        IList list = (IList)listType.GetConstructor(Type.EmptyTypes).Invoke(null);

                        int restSize = GetLengthFromBytes(importBytes, i);
                        i += 4;
                        if (restSize > 0)
                        {
                            // restSize counts down by each child's header plus size until the list
                            // header total is used up; with a total of 24 and two 8-byte children
                            // it goes 24, 12, 0.
                            while (restSize > 0)
                            {
                                int size = GetLengthFromBytes(importBytes, i);

                                i += 4;
                                byte[] tempLst = new byte[size];

                                Array.Copy(importBytes, i, tempLst, 0, size);
                                i += size;
                                object temp = BytesToObject(tempLst, itemType);
                                list.Add(temp);
								
                                restSize -= (4 + size);
                            }
                        }

                        // The list is assigned even when empty, so a null list written out comes
                        // back as an empty one.
                        importMembers[j].SetValue(instance, list);
                    }
                    else
                    {
                        // Unknown types consume no bytes, matching ObjectToBytes, which writes
                        // none for them.
                        Debug.LogError("Unknown Type in deserialization! " + members[j].FieldType);
                    }
			}
			return instance;
		}
		
		// Writing and reading must agree on which fields are lists: IList<T> and List<T>.
		private static bool IsListType(Type type)
		{
			return type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(IList<>) || type.GetGenericTypeDefinition() == typeof(List<>));
		}
		
		/// <summary>
		/// Reads a big-endian 4-byte length at index and checks it against the bytes left after the
		/// header.
		/// </summary>
		private static int GetLengthFromBytes(byte[] importBytes, int index)
		{
			byte[] tempInt = new byte[4];
			
			Array.Copy(importBytes, index, tempInt, 0, 4);
			
			if(BitConverter.IsLittleEndian)
			{
				Array.Reverse(tempInt);
			}
			
			int length = BitConverter.ToInt32(tempInt,0);
			
			// For a 10-byte array with a header at index 2, only 4 bytes follow it, so any length
			// above 4 or below 0 throws FormatException.
			if(length < 0 || length > importBytes.Length - index - 4)
			{
				throw new FormatException("Length " + length + " at offset " + index + " exceeds the remaining data.");
			}
			
			return length;
		}
		
		/// <summary>
		/// Concatenates the arrays in argument order into one new array sized to their summed
		/// lengths.
		/// </summary>
		private static byte[] Combine(params byte[][] arrays)
		{
		    int length = 0;
		    foreach (byte[] array in arrays)
		    {
		        length += array.Length;    
			}
		    byte[] newarray = new byte[length];
		    int offset = 0;
		    foreach (byte[] array in arrays)
		    {
		        System.Buffer.BlockCopy(array, 0, newarray, offset, array.Length);
		        offset += array.Length;
			}
		    return newarray;
		}
		
		/// <summary>
		/// Returns a new array holding first followed by second; it is used to put a length header
		/// before its value.
		/// </summary>
		public static byte[] CombineBecomeOne(byte[] first, byte[] second)
		{
			byte[] everything = new byte[first.Length + second.Length];
			Buffer.BlockCopy(first, 0, everything, 0, first.Length);
			Buffer.BlockCopy(second, 0, everything, first.Length, second.Length);
			return everything;
		}
}
