/*
 * Chooses the level sequence from three text resources. The level map holds big groups, each with
 * sub-groups that are ordered lists of level-group names; level_groups lists each group's levels;
 * level_details lists each level's roads. Awake loads the guide map or the normal map and picks
 * the first level. GotoNextLevel walks the current sub-group, then the next big group with a fresh
 * random sub-group, drawing a random level from each group. SwitchToLevel overrides the current
 * level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Indexed [bigGroup][subGroup][position] to a level-group name.
    /// </summary>
    public IList<IList<IList<string>>> levelMap;
    public IDictionary<string, IList<string>> levelGroupToLevels;
    public IDictionary<string, IList<string>> levelToRoads;

    private string lastLevel;
    private string currentLevel;
    /// <summary>
    /// Position within the sub-group; bigGroupIdx is the big group and currentLevelGroupRandomIdx
    /// the sub-group picked in it.
    /// </summary>
    private int levelGroupIdx;
    private int bigGroupIdx;
    int currentLevelGroupRandomIdx;

    public bool isSpecialLevel = false;
    void Awake()
    {
        int guideIndex = ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex();
        Debug.LogError(guideIndex);
        // A guide index of 0 loads the guide map; any other value loads the normal map.
        if (guideIndex == 0)
        {
            LoadLevelData("level_map_seer_guid");
        }
        else
        {
            Debug.LogError("level_map");
            LoadLevelData("level_map");
        }

        // The first level comes from the first entry of a random sub-group in big group 0; an
        // empty big group 0 throws here.
        currentLevelGroupRandomIdx = Random.Range(0, levelMap[0].Count);

        string firstLevelGroup = levelMap[0][currentLevelGroupRandomIdx][0];
        int groupLevelIdx = Random.Range(0, levelGroupToLevels[firstLevelGroup].Count);
        currentLevel = levelGroupToLevels[firstLevelGroup][groupLevelIdx];

        Debug.Log("first level " + currentLevel + " " + groupLevelIdx + " from 0 to " +
                  levelGroupToLevels[firstLevelGroup].Count +
                  " currentLevelGroupRandomIdx " + currentLevelGroupRandomIdx + " " + levelMap[0].Count);
    }

    public string GetCurrentLevel()
    {
        return currentLevel;
    }

    public string getLastLevel()
    {
        return lastLevel;
    }

    public void GotoNextLevel()
    {
        levelGroupIdx++;
        // Reaching the sub-group's end advances the big group; a sub-group of 3 plays positions 0,
        // 1 and 2, then moves on.
        if (levelGroupIdx == levelMap[bigGroupIdx][currentLevelGroupRandomIdx].Count)
        {
            bigGroupIdx++;
            levelGroupIdx = 0;
            if (bigGroupIdx >= levelMap.Count)
            {
                Debug.Log("loop back! " + levelMap.Count);
                // After the last big group play resumes at big group 19, or at 0 on a map with
                // fewer than 20 big groups.
                if (levelMap.Count >= 20)
                {
                    bigGroupIdx = 19;
                    levelGroupIdx = 0;
                }
                else
                {
                    bigGroupIdx = 0;
                    levelGroupIdx = 0;
                }
            }

            // A new sub-group is drawn only on a big-group change, so each sub-group is played
            // through in order.
            currentLevelGroupRandomIdx = Random.Range(0, levelMap[bigGroupIdx].Count);
        }
        Debug.LogError("bigGroupIdx:" + bigGroupIdx);
        Debug.LogError("currentLevelGroupRandomIdx:" + currentLevelGroupRandomIdx);
        Debug.LogError("levelGroupIdx:" + levelGroupIdx);

        string levelGroup = levelMap[bigGroupIdx][currentLevelGroupRandomIdx][levelGroupIdx];
        int groupLevelIdx = Random.Range(0, levelGroupToLevels[levelGroup].Count);

        // lastLevel changes only here, never in SwitchToLevel.
        lastLevel = currentLevel;

        if (ServiceFactory.SharedFactory.GetIsCanTalkingData())
        {
            //@talkingData
            TDGAMission.OnCompleted(lastLevel);
        }

        currentLevel = levelGroupToLevels[levelGroup][groupLevelIdx];
        Debug.Log("go to next level: " + currentLevel);
        if (ServiceFactory.SharedFactory.GetIsCanTalkingData())
        {
            //@talkingData
            TDGAMission.OnBegin(currentLevel);
        }
        isSpecialLevel = false;
    }

    public void SwitchToLevel(string levelName)
    {
        currentLevel = levelName;
        // Leaves the group indexes alone, so the next GotoNextLevel continues the sequence where
        // it was.
        isSpecialLevel = true;
    }

    void Update()
    {
    }

    void LoadLevelData(string mapName)
    {
        string lvMap = ((TextAsset) Resources.Load(mapName)).text;
        LoadLevelDataFromString(lvMap);
    }

    void LoadLevelDataFromString(string lvMap)
    {
        Debug.Log("<color=teal>取LEVEL_MAP</color> ");
        levelMap = new List<IList<IList<string>>>();
        // Each line is 'bigGroup subGroup levelGroup' split on tab or space; parsing stops at the
        // first blank line.
        string[] bigGroups = lvMap.Split('\n');
        for (int i = 0; i < bigGroups.Length; i++)
        {
            if (bigGroups[i].Trim().Length == 0) break;
            string[] levels = bigGroups[i].Split(new char[] {'\t', ' '});

            int bigGroupIdx = int.Parse(levels[0]);
            // At most one list is appended per line, so big-group and sub-group numbers must start
            // at 0 and rise without gaps, or the index below is out of range.
            if (levelMap.Count <= bigGroupIdx)
            {
                levelMap.Add(new List<IList<string>>());
            }

            int subGroupIdx = int.Parse(levels[1]);

            if (levelMap[bigGroupIdx].Count <= subGroupIdx)
            {
                levelMap[bigGroupIdx].Add(new List<string>());
            }

            // Trim removes trailing whitespace such as a carriage return.
            levelMap[bigGroupIdx][subGroupIdx].Add(levels[2].Trim());
        }

        levelGroupToLevels = new Dictionary<string, IList<string>>();

        string[] lines = ((TextAsset) Resources.Load("level_groups")).text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0) break;
            string[] levelNames = lines[i].Split(new char[] {'\t', ' '});


            // The first token is the key and the rest are its levels; a key repeated on a later
            // line adds to its list.
            levelNames = DeleteStringBlank.DeleteBlank(levelNames);
            string levelName = levelNames[0].Trim();
            if (!levelGroupToLevels.ContainsKey(levelName))
            {
                levelGroupToLevels[levelName] = new List<string>();
            }

            for (int j = 1; j < levelNames.Length; j++)
            {
                if (levelNames[j].Trim().Length > 0)
                {
                    levelGroupToLevels[levelName].Add(levelNames[j].Trim());
                }
            }
        }

        levelToRoads = new Dictionary<string, IList<string>>();

        // Same format, giving a level name and its road types; LevelIntegrityCheck counts these to
        // get its zones.
        lines = ((TextAsset) Resources.Load("level_details")).text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0) break;
            string[] roadTypes = lines[i].Split(new char[] {'\t', ' '});

            roadTypes = DeleteStringBlank.DeleteBlank(roadTypes);
            string levelName = roadTypes[0].Trim();
            if (!levelToRoads.ContainsKey(levelName))
            {
                levelToRoads[levelName] = new List<string>();
            }

            for (int j = 1; j < roadTypes.Length; j++)
            {
                if (roadTypes[j].Trim().Length > 0)
                {
                    levelToRoads[levelName].Add(roadTypes[j].Trim());
                }
            }
        }
    }
}
