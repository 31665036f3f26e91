/*
 * Checks the level objects in the scene and reports only through the log. CheckIntegrity finds
 * each ObstacleSorter, skips sea and WaveContainer ones, and passes a zone length to CheckLevel.
 * CheckLevel looks up the level's roads in the player's LevelManager and logs children outside the
 * level's span and zones with no child. CheckGuide then compares a guide trigger's position with a
 * road's switch trigger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelIntegrityCheck : MonoBehaviour
{
    public LevelIntegrityCheck()
    {
    }

    /// <summary>
    /// Builds the hierarchy path by walking up to the root and prepending each name; 'a' under
    /// 'lv_1' under 'Root' gives 'Root/lv_1/a'.
    /// </summary>
    private string GetFullName(GameObject obj)
    {
        string name = string.Empty;
        for (Transform t = obj.transform; t != null; t = t.parent)
        {
            if (name.Length > 0)
            {
                name = t.gameObject.name + "/" + name;
            }
            else
            {
                name = t.gameObject.name;
            }
        }
        return name;
    }

    private void CheckLevel(GameObject level, float pathLength)
    {
        string objname = level.name;
        // A '_f' level shares the road list of its unsuffixed name, so 'lv_3_f' is looked up as
        // 'lv_3'.
        if (level.name.EndsWith("_f"))
        {
            objname = level.name.Substring(0, level.name.Length - 2);
        }

        if (!Player.sharedPlayer().GetComponent<LevelManager>().levelToRoads.ContainsKey(objname))
        {
            Debug.LogError(level.name + " doesn't have lv obj in the scene");
            return;
        }
        IList<string> roads = Player.sharedPlayer().GetComponent<LevelManager>().levelToRoads[objname];
        // 记录那些Road是空的
        int zoneNum = roads.Count;
        // Alley levels get one zone beyond their road count.
        if (level.name.StartsWith("lv_alley_"))
            zoneNum++;
        bool[] intervalUsed = new bool[zoneNum];

        for (int idx = 0; idx < level.transform.childCount; idx++)
        {
            float z = level.transform.GetChild(idx).localPosition.z;
            // Valid z is [0, zoneNum * pathLength); 3 roads of 116 give [0, 348). An out-of-range
            // child is logged and marks no zone.
            if (z < 0 || z >= zoneNum * pathLength)
            {
                Debug.LogError("found illegal z of " + GetFullName(level.transform.GetChild(idx).gameObject) + " : " + z);
            }
            // Marks the zone whose half-open range holds z; z = 130 with length 116 marks zone 1.
            for (int zone = 0; zone < zoneNum; zone++)
            {
                if (z >= zone * pathLength && z < (zone + 1) * pathLength)
                {
                    intervalUsed[zone] = true;
                }
            }
        }

        for (int zone = 0; zone < zoneNum; zone++)
        {
            if (!intervalUsed[zone])
            {
                Debug.LogError("interval " + zone + " of " + level.gameObject + " is empty!!!");
            }
        }
        CheckGuide(level);
    }

    public void CheckIntegrity()
    {
        GameObject cleanedObjs = new GameObject("cleaned objs");
        ObstacleSorter[] levels = FindObjectsOfType<ObstacleSorter>();

        foreach (ObstacleSorter level in levels)
        {
            if (level.name.Contains("sea"))
                continue;
            if (level.name.Contains("WaveContainer"))
                continue;
            // The default zone length is 116 (20 * 4 + 36); names containing 'lv_alley_' use 68.
            float pathLength = 20 * 4 + 36;
            if (level.name.Contains("lv_alley_"))
               pathLength = 68;
            CheckLevel(level.gameObject, pathLength);
        }
    }
    
    public void CheckGuide(GameObject level)
    {

        GameObject seerGuideAlleyStarter;
        // Uses the _L guide starter if present, otherwise _R; with neither, no guide check runs.
        if (level.transform.FindChild("GameGuideAlleyStarter_L") != null)
        {
            seerGuideAlleyStarter = level.transform.FindChild("GameGuideAlleyStarter_L").gameObject;
        }
        else if (level.transform.FindChild("GameGuideAlleyStarter_R") != null)
        {
            seerGuideAlleyStarter = level.transform.FindChild("GameGuideAlleyStarter_R").gameObject;
        }
        else
        {
            seerGuideAlleyStarter = null;
        }

        if (seerGuideAlleyStarter != null)
        {
            // Taken from the starter's first child's first child; GetChild throws if either level
            // has no children.
            BoxCollider changeRoadTrigger = seerGuideAlleyStarter.transform.GetChild(0).GetChild(0).GetComponent<BoxCollider>();

            GameObject seerGuideRoad;
            // Takes the first existing road among the variants numbered 1 to 4.
            if (level.transform.FindChild("road-xiang-start-1") != null)
            {
                seerGuideRoad = level.transform.FindChild("road-xiang-start-1").gameObject;
            }
            else if (level.transform.FindChild("road-xiang-start-2") != null)
            {
                seerGuideRoad = level.transform.FindChild("road-xiang-start-2").gameObject;
            }
            else if (level.transform.FindChild("road-xiang-start-3") != null)
            {
                seerGuideRoad = level.transform.FindChild("road-xiang-start-3").gameObject;
            }
            else if (level.transform.FindChild("road-xiang-start-4") != null)
            {
                seerGuideRoad = level.transform.FindChild("road-xiang-start-4").gameObject;
            }
            else
            {
                seerGuideRoad = null;
                Debug.Log("<color=red>Error:</color> Error ! Not Contion Xiang-Road" + level.name);
            }

            if (seerGuideRoad != null && seerGuideRoad.transform.FindChild("SwitchTrigger") != null)
            {
                Transform seerGuideRoadChangPanel = seerGuideRoad.transform.FindChild("SwitchTrigger");

                float changeRoadTriggerZ = changeRoadTrigger.transform.position.z;
                // The panel start is the panel's world z minus its collider's size.z.
                float seerGuideRoadChangPanelStartZ = seerGuideRoadChangPanel.position.z - seerGuideRoadChangPanel.GetComponent<BoxCollider>().size.z;
                // A guide trigger beyond the panel start logs an error. With the trigger at 50 and
                // the panel at 60 with size 8, the start is 52, so the check passes.
                if (changeRoadTriggerZ > seerGuideRoadChangPanelStartZ)
                {
                    Debug.Log("<color=red>Error:</color> " + level.name + " 有嵌套！");
                }
                else if (seerGuideRoad != null)
                {
                    Debug.Log("<color=green>Congratulation:</color> " + level.name + " 没嵌套！");
                }
            }


        }
    }
}
