/*
 * Pairs a NavigationStep with a Hashtable of untyped data.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NavigationStatus {

	public NavigationStep navigationStep;
    public Hashtable data;
}
