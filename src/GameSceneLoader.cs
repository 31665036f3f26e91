using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSceneLoader : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        StartCoroutine(GotoGameScene());
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Starts loading sceneGameMaster in the background; the coroutine ends once that load
    /// completes.
    /// </summary>
    IEnumerator GotoGameScene()
    {
        AsyncOperation async = Application.LoadLevelAsync("sceneGameMaster");
        //Current Scene Load Complete
        yield return async;
    }
}
