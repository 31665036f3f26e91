/*
 * When the object named PlayerNoumenon enters this trigger, it picks a random scene index that
 * differs from the previous one. It then applies that scene's fog settings from the inspector
 * lists and posts a skybox notification followed by a scene-change notification. The chosen index
 * is kept in the static currentScene, which SeerComplexPath reads to decide which scene container
 * stays visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneManager : MonoBehaviour {

    /// <summary>
    /// Stays at 1 until the first trigger fires, so any reader sees scene 1 before the first
    /// change.
    /// </summary>
    public static int currentScene = 1;
    private const int TOTAL_SCENE = 3;

    public List<Color> fogColor;
    public List<float> fogDensity;
    public List<float> fogStart;
    public List<float> fogEnd;

    /// <summary>
    /// -1 marks that no scene has been chosen yet, so the first draw is accepted whatever it is.
    /// </summary>
    private static  int lastScene = -1;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "PlayerNoumenon")
        {

            // Draws up to ten times from 0, 1 or 2 to avoid repeating lastScene. If all ten draws
            // equal lastScene, the repeat is kept.
            for(int i = 0;i<10;i ++)
            {
                 currentScene = Random.Range(0, TOTAL_SCENE);
                if(lastScene == -1 || currentScene != lastScene)
                {
                    break;
                }
            }
            lastScene = currentScene;
            Debug.Log("current scene " + currentScene);

            // Each fog list needs at least TOTAL_SCENE entries, since currentScene indexes them
            // directly.
            RenderSettings.fogColor = fogColor[currentScene];
            RenderSettings.fogDensity = fogDensity[currentScene];
            RenderSettings.fogStartDistance = fogStart[currentScene];
            RenderSettings.fogEndDistance = fogEnd[currentScene];

            // Scenes 0 and 2 share the same skybox notification; only scene 1 posts the other one.
            if (currentScene == 0)
            {
                NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ON_SHOW_NORMAL_SKYBOX);
            }
            else if (currentScene == 1)
            {
                NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ON_SHOW_TAIKONG_SKYBOX);
            }
            else if (currentScene == 2)
            {
                NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ON_SHOW_NORMAL_SKYBOX);
            }
           
            
            // Posted after the fog and skybox changes, so listeners see the new currentScene
            // already stored.
            NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_SEER_SCENE_CHANGE);
        }
    }
}
