/*
 * Builds a stripped copy of each ObstacleSorter's children under a new "cleaned objs" root. Each
 * copy is an empty GameObject with the source's name, tag and local transform values, and each
 * sorter copy gets a fresh ObstacleSorter component.
 */
using UnityEngine;

public class PatternCleaner : MonoBehaviour
{
    private GameObject CleanObject(GameObject obj)
    {
        GameObject g = new GameObject(obj.name);
        g.transform.localPosition = obj.transform.localPosition;
        g.transform.localRotation = obj.transform.localRotation;
        g.transform.localScale = obj.transform.localScale;
        g.tag = obj.tag;
        // Only objects tagged composite are walked recursively; the children of any other object
        // are left out of the copy.
        if (obj.tag == "composite")
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                GameObject childObj = CleanObject(obj.transform.GetChild(i).gameObject);
                // Local values are set again after parenting, because assigning a parent keeps the
                // world transform and so changes the local values.
                childObj.transform.parent = g.transform;
                childObj.transform.localPosition = obj.transform.GetChild(i).localPosition;
                childObj.transform.localRotation = obj.transform.GetChild(i).localRotation;
                childObj.transform.localScale = obj.transform.GetChild(i).localScale;
            }
        }

        return g;
    }

    void Start()
    {
        GameObject cleanedTemplate = new GameObject("cleaned objs");
        ObstacleSorter[] obs = FindObjectsOfType<ObstacleSorter>();
        foreach (ObstacleSorter ob in obs)
        {
            GameObject sorter = new GameObject(ob.gameObject.name);
            sorter.transform.parent = cleanedTemplate.transform;
            sorter.AddComponent<ObstacleSorter>();
            for (int i = 0; i < ob.transform.childCount; i++)
            {
                GameObject cleanedObject = CleanObject(ob.transform.GetChild(i).gameObject);
                cleanedObject.transform.parent = sorter.transform;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
