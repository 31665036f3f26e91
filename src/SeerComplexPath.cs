/*
 * A Path subclass that, after each base correction, shows only the scene container whose index
 * equals SceneManager.currentScene and activates that container's SeerPathSkinManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeerComplexPath : Path {

    public List<GameObject> sceneContainers;



	// Use this for initialization
	void Start () {
        NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.INGAME_SEER_SCENE_CHANGE);
	}
	
	// Update is called once per frame
    void Update()
    {
       
    }

    public override void CorrectPath()
    {
        base.CorrectPath();
        OnSeerSceneChange();
    }

    private void OnSeerSceneChange()
    {
        // If currentScene is outside the list's range, every container is hidden and none is
        // activated.
        for(int i = 0; i< sceneContainers.Count ; i ++)
        {
             sceneContainers[i].SetActive(i == SceneManager.currentScene);
             if (sceneContainers[i].activeSelf)
             {
                 sceneContainers[i].GetComponent<SeerPathSkinManager>().Activate();
             }
        }
        
    }

}
