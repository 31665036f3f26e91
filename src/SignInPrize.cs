/*
 * Serializable sign-in prize: a prizeTypeNumber string and a count.
 */
using UnityEngine;

[System.Serializable]
public class SignInPrize {
    public string prizeTypeNumber;
    public int count;
}
