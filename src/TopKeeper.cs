using System.Collections;
using UnityEngine;

public class TopKeeper : MonoBehaviour
{
	public static IDictionary dict = new Hashtable();
}
