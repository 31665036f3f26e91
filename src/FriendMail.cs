/*
 * Serializable friend mail with name, description, and a gift type and count.
 */
using UnityEngine;

[System.Serializable]
public class FriendMail {

    public string name;
    public string description;
    public string giftType;
    public int giftCount;
}
