/*
 * Serializable exchange entry giving an item's name, type and price.
 */
using UnityEngine;

[System.Serializable]
public class ExchangeItem{
    public string name;
    public string type;
    public int price;
}
