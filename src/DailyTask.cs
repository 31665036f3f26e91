/*
 * Serializable holder carrying only a task description string, Desc.
 */
using UnityEngine;

[System.Serializable]
public class DailyTask {

    public string Desc;
}
