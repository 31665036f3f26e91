/*
 * Lazily created singleton that reuses GameObjects keyed by Resources path. GetObjectFromPool pops
 * an inactive idle object for the name or instantiates the prefab, activates it and can let its
 * PoolObjectBehavior parts reset; returnObjectToPool deactivates an object and files it under the
 * name it was created with. Delayed returns run as coroutines on a runner object kept across scene
 * loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
	private static ObjectPool defaultObjectPool;
	private Dictionary<string, List<GameObject>> idle = new Dictionary<string, List<GameObject>>();
	/// <summary>
	/// Records the Resources path each object came from, since obj.name is set to the prefab's own
	/// name, which lacks any folder part of the path.
	/// </summary>
	private Dictionary<GameObject, string> poolNames = new Dictionary<GameObject, string>();
	private ObjectPoolRunner runner;

	public static ObjectPool DefaultObjectPool
	{
		get
		{
			if (defaultObjectPool == null)
				defaultObjectPool = new ObjectPool();
			return defaultObjectPool;
		}
	}

	public GameObject GetObjectFromPool(string name, Transform bornTransform = null, Transform localTransform = null)
	{
		GameObject obj = null;
		List<GameObject> list;
		if (idle.TryGetValue(name, out list))
		{
			// Pops from the end of the list; a destroyed entry triggers a full prune, and an entry
			// still active is dropped from the idle list without being used.
			while (obj == null && list.Count > 0)
			{
				GameObject candidate = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				if (candidate == null)
					PruneDestroyed();
				else if (!candidate.activeSelf)
					obj = candidate;
			}
		}
		if (obj == null)
		{
			Object prefab = Resources.Load(name);
			// An unknown name returns null and caches nothing; LayPattern skips templates that get
			// null.
			if (prefab == null)
				return null;
			obj = (GameObject)Object.Instantiate(prefab);
			obj.name = prefab.name;
			poolNames[obj] = name;
		}
		obj.SetActive(true);
		// Reset runs only when a transform is passed, so a plain GetObjectFromPool(name) keeps
		// whatever state the object had when returned.
		if (bornTransform != null || localTransform != null)
		{
			foreach (PoolObjectBehavior behavior in obj.GetComponentsInChildren<PoolObjectBehavior>())
				behavior.Reset(bornTransform, localTransform);
		}
		return obj;
	}

	private void PruneDestroyed()
	{
		foreach (List<GameObject> list in idle.Values)
			list.RemoveAll(o => o == null);
		List<GameObject> dead = new List<GameObject>();
		foreach (GameObject obj in poolNames.Keys)
			if (obj == null)
				dead.Add(obj);
		foreach (GameObject obj in dead)
			poolNames.Remove(obj);
	}

	public void returnObjectToPool(GameObject obj)
	{
		if (obj == null)
			return;
		obj.SetActive(false);
		string name;
		if (!poolNames.TryGetValue(obj, out name))
			poolNames[obj] = name = obj.name;
		List<GameObject> list;
		if (!idle.TryGetValue(name, out list))
			idle[name] = list = new List<GameObject>();
		// The Contains check keeps a repeated return from listing the same object twice.
		if (!list.Contains(obj))
			list.Add(obj);
	}

	public void returnObjectToPoolWithDelay(GameObject obj, float seconds)
	{
		if (runner == null)
		{
			GameObject host = new GameObject("ObjectPoolRunner");
			Object.DontDestroyOnLoad(host);
			runner = host.AddComponent<ObjectPoolRunner>();
		}
		// The coroutine runs on the runner, not on obj, so it still completes if obj's own scripts
		// are disabled; a destroyed obj is ignored by returnObjectToPool when the time comes.
		runner.StartCoroutine(ReturnLater(obj, seconds));
	}

	private IEnumerator ReturnLater(GameObject obj, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		returnObjectToPool(obj);
	}
}

public class ObjectPoolRunner : MonoBehaviour
{
}
