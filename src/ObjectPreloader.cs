/*
 * Warms up the game scene by spreading setup work across frames. It takes pooled coins and road
 * pieces and returns them, switches on the children of several UI and character objects one per
 * frame, and initialises the player. It then enables the first road's bootstrap and finally posts
 * INGAME_GAME_INIT_COMPLETE. Update starts this coroutine once, after frame 5. The helper methods
 * fill preloadObjs from a named group or fetch and return a single name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPreloader : MonoBehaviour
{
    /// <summary>
    /// This is set once, so Update launches the preload coroutine only a single time.
    /// </summary>
    private bool started;
    private IList<GameObject> preloadObjs = new List<GameObject>();

    private IEnumerator PreloadObjects()
    {
		
		Resources.UnloadUnusedAssets();
		yield return null;
		int initialCoinCount=40;
		IList<GameObject> coins = new List<GameObject>();
		// All 40 coins are held at the same time before any is returned, so the pool is asked for
		// 40 coins at once.
		for (int i = 0; i < initialCoinCount; i++) {
			GameObject obj = ObjectPool.DefaultObjectPool.GetObjectFromPool ("Coin");
			coins.Add (obj);
		}
		yield return null;

		for (int i=0; i<initialCoinCount; i++) {
			ObjectPool.DefaultObjectPool.returnObjectToPool (coins[i]);
		}
		yield return null;



        GameObject playingUI = GameObject.Find("PlayingUIPanel");
        // One child is activated per yielded frame, so an object with n children takes n frames.
        for (int i = 0; i < playingUI.transform.childCount; i++)
        {
            playingUI.transform.GetChild(i).gameObject.SetActive(true);
            yield return null;
        }

        GameObject momo = GameObject.Find("Momo");
        for (int i = 0; i < momo.transform.childCount; i++)
        {
            momo.transform.GetChild(i).gameObject.SetActive(true);
            yield return null;
        }

        Player.sharedPlayer().Init();
        yield return null;

        GameObject startRush = GameObject.Find("StartRush");
        startRush.transform.GetChild(0).gameObject.SetActive(true);
        yield return null;

        GameObject GradeUp = GameObject.Find("GradeUp");
        GradeUp.transform.GetChild(0).gameObject.SetActive(true);
        yield return null;

        // roadStart is looked up here, but its FirstRoadBootstrap is only enabled after the
        // follower triggers are on.
        GameObject roadStart = GameObject.Find("road-vvv");
        yield return null;

        // Turn on follower
        GameObject seaFollowerTrigger = momo.transform.GetChild(3).gameObject;
        // Momo's fourth and fifth children (indices 3 and 4) hold the follower triggers. They are
        // switched on after all of Momo's children have already been activated.
        for (int i = 0; i < seaFollowerTrigger.transform.childCount; i++)
        {
            seaFollowerTrigger.transform.GetChild(i).gameObject.SetActive(true);
            yield return null;
        }

        GameObject roadFollowerTrigger = momo.transform.GetChild(4).gameObject;
        for (int i = 0; i < roadFollowerTrigger.transform.childCount; i++)
        {
            roadFollowerTrigger.transform.GetChild(i).gameObject.SetActive(true);
            yield return null;
        }



        // result

        roadStart.GetComponent<FirstRoadBootstrap>().enabled = true;
        yield return null;

        GameObject resultControl = GameObject.Find("ResultControl");
        // The result control is moved 10000 units along local x before its page children are
        // switched on.
        resultControl.transform.localPosition = new Vector3(10000, 0, 0);
        Transform resultPage = resultControl.transform.GetChild(0);
        for (int i = 0; i < resultPage.childCount; i++)
        {
            resultPage.transform.GetChild(i).gameObject.SetActive(true);
            yield return null;
        }

        // Each road variant is fetched and returned in the same frame, so its first fetch happens
        // during this loading phase.
        GameObject complexRoad = ObjectPool.DefaultObjectPool.GetObjectFromPool("seer_complex_road");
        ObjectPool.DefaultObjectPool.returnObjectToPool(complexRoad);

        GameObject splitLeft = ObjectPool.DefaultObjectPool.GetObjectFromPool("seer_road-split");
        ObjectPool.DefaultObjectPool.returnObjectToPool(splitLeft);

        GameObject splitRight = ObjectPool.DefaultObjectPool.GetObjectFromPool("seer_road-split-right");
        ObjectPool.DefaultObjectPool.returnObjectToPool(splitRight);

        GameObject curveLeft = ObjectPool.DefaultObjectPool.GetObjectFromPool("seer_road-curve-left-long");
        ObjectPool.DefaultObjectPool.returnObjectToPool(curveLeft);

        GameObject curveRight = ObjectPool.DefaultObjectPool.GetObjectFromPool("seer_road-curve-right-long");
        ObjectPool.DefaultObjectPool.returnObjectToPool(curveRight);


        GameObject coinEffect = ObjectPool.DefaultObjectPool.GetObjectFromPool("coinEffect");
        ParticleSystem effect1 = coinEffect.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>();
        // The first child particle system of the coin effect is played once before the effect goes
        // back to the pool.
        effect1.Play();
        ObjectPool.DefaultObjectPool.returnObjectToPool(coinEffect);


        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_GAME_INIT_COMPLETE);
    }

    /// <summary>
    /// Fetches one pooled object per child of the named group, using the child's name as the pool
    /// key and skipping children tagged composite. The objects stay in preloadObjs until
    /// ReturnPreloadedObjs runs.
    /// </summary>
    private void PreloadGroup(string groupName)
    {
        GameObject group = GameObject.Find(groupName);
        if (group != null)
        {
            for (int i = 0; i < group.transform.childCount; i++)
            {
                if (group.transform.GetChild(i).gameObject.tag != "composite")
                {
                    preloadObjs.Add(ObjectPool.DefaultObjectPool.GetObjectFromPool(group.transform.GetChild(i).gameObject.name, this.transform,
                        this.transform));
                }
            }
        }
        else
        {
            Debug.LogError(string.Format("group {0} is null", groupName));
        }
    }

    private void Preload(string objectName)
    {
        GameObject obj = ObjectPool.DefaultObjectPool.GetObjectFromPool(objectName, this.transform, this.transform);
        if (obj == null)
        {
            Debug.Log(string.Format("failed to preload {0}", objectName));
        }
        ObjectPool.DefaultObjectPool.returnObjectToPool(obj);
    }

    // Update is called once per frame
    void Update()
    {
        // Waits until frame 6 or later.
        if (Time.frameCount > 5 && !started)
        {
            started = true;
            StartCoroutine(PreloadObjects());
        }
    }

    /// <summary>
    /// Hands back everything PreloadGroup collected, then empties the list so a later call does not
    /// return the same objects twice.
    /// </summary>
    private void ReturnPreloadedObjs()
    {
        foreach (GameObject preloadedObj in preloadObjs)
        {
            ObjectPool.DefaultObjectPool.returnObjectToPool(preloadedObj);
        }
        preloadObjs.Clear();
    }
}
