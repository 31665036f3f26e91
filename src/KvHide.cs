/*
 * Shows the first child for half a second, then starts loading the "seer_homepage" level
 * asynchronously without waiting for it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KvHide : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine("ShowKVPicture");
    }

    IEnumerator ShowKVPicture()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevelAsync("seer_homepage");
        yield break;
    }
}
