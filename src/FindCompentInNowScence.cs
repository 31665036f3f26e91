/*
 * Logs the hierarchy path of every component of type T. When rootObjs has entries it searches
 * below them; otherwise it searches the whole loaded scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindCompentInNowScence : MonoBehaviour {

    public List<GameObject> rootObjs = new List<GameObject>();

	// Use this for initialization
    void Awake() { 
    }

    //找当前场景中对应该组件的路径
    public void GetComponentPathInSence<T>() where T : Component {

        if (rootObjs.Count != 0)
        {
            List<T> components1 = new List<T>();
            for (int i = 0; i < rootObjs.Count; i++)
            {
                // Passing true includes inactive children, so disabled objects under the roots are
                // listed too, as is a component on a root itself.
                T[] coms = rootObjs[i].GetComponentsInChildren<T>(true);
                for (int j = 0; j < coms.Length; j++)
                {
                    components1.Add(coms[j]);
                }
            }
            string  path2 = string.Empty;
            foreach (T element in components1) { 
                path2 = GetFullPath(element.gameObject);
                 Debug.Log(element.gameObject.name + "    path in sence is   " + path2);
            }
            if (components1.Count == 0) {
                Debug.Log("not componet");
            }
            

        }
        else {
            string path = string.Empty;
            // FindObjectsOfType returns only active objects, unlike the rootObjs branch.
            object[] components = FindObjectsOfType(typeof(T));
            foreach (T t in components) {
                path = GetFullPath(t.gameObject);
                Debug.Log(t.name + "    path in sence is   " + path);
            }
            if (components.Length == 0)
            {
                Debug.Log("not componet");
            }
        }
    }


    // Get full path
string GetFullPath(GameObject obj)
{
	string path = string.Empty;
	// Walks from the object up to its scene root, putting each parent's name in front. For Canvas
	// > Panel > Button the result is "Canvas/Panel/Button".
	for (Transform t = obj.transform; t != null; t = t.parent)
	{
		if (path.Length > 0) path = t.gameObject.name + "/" + path;
		else path = t.gameObject.name;
	}
	return path;
} 



}
