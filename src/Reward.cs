/*
 * Serializable reward pairing a rewardType string with a rewardCount.
 */
using UnityEngine;

[System.Serializable]
public class Reward {

    public string rewardType;
    public int rewardCount;
}
