/*
 * Plain card data; id and topStar start at -1 until assigned.
 */
using UnityEngine;

public class Card {
	public int characterId;
	public int level;
	public int star;
	public int exp;
	public int id = -1;
	public int topStar = -1;
}
