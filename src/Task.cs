/*
 * Serializable task definition: task type, target mode, target type and count, a HashSet of
 * character ids, a disposable flag and a list of Reward entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Task {

    public int id;
    public TaskType taskType;
    public int targetMode;
    public HashSet<int> characters;
    public bool isDisposable;
    public string targetType;
    public int targetCount;
	public string disc;

    public IList<Reward> rewards;

    public int taskTypeForDaliy;
    public int levelType;
    public int isRewardType;
}
